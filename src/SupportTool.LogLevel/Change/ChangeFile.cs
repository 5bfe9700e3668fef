/*
 * Holds one change record: the requested log level, a ChangeStatus and the error messages
 * collected so far. Adding any message forces the status to Failed, so a record read back with
 * messages is Failed whatever its status line said.
 */
using System.Collections.Generic;

namespace SupportTool.LogLevel.Change
{
    /// <summary>
    /// Save results</summary>
    public class ChangeFile
    {
        public ChangeFile()
        {
            LogLevel = 0;
            ChangeStatus = ChangeStatus.None;
            ErrorMessages = new List<Message>();
        }

        public ChangeFile(int loglevel, ChangeStatus changeStatus)
        {
            LogLevel = loglevel;
            ChangeStatus = changeStatus;
            ErrorMessages = new List<Message>();
        }

        public ChangeStatus ChangeStatus { get; set; }
        public List<Message> ErrorMessages { get; private set; }
        public int LogLevel { get; private set; }

        public void AddMessage(Message message)
        {
            ChangeStatus = ChangeStatus.Failed;

            ErrorMessages.Add(message);
        }

        public bool InProgress()
        {
            return ChangeStatus.Equals(ChangeStatus.Running);
        }

        /// <summary>
        /// Failed and Done both count as finished; None, New and Running do not.
        /// </summary>
        public bool IsDone()
        {
            return ChangeStatus.Equals(ChangeStatus.Failed) || ChangeStatus.Equals(ChangeStatus.Done);
        }
    }
}
