/*
 * Exception that carries the ChangeFile it concerns, exposed read-only through ChangeFile. The
 * constructors that take no ChangeFile leave it null.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SupportTool.LogLevel.Change.Exceptions
{
    [Serializable]
    public class ChangeFileInProgressException : Exception
    {
        /// <summary>
        /// Set only by the constructors that take a ChangeFile. With the other constructors it
        /// stays null.
        /// </summary>
        private readonly ChangeFile _changeFile;

        public ChangeFileInProgressException(ChangeFile changeFile)
        {
            _changeFile = changeFile;
        }

        public ChangeFileInProgressException(ChangeFile changeFile, string message) : base(message)
        {
            _changeFile = changeFile;
        }

        public ChangeFileInProgressException(ChangeFile changeFile, string message, Exception exception) :
            base(message, exception)
        {
            _changeFile = changeFile;
        }

        /// <summary>
        /// The base(info, context) call restores the base exception's state. The ChangeFile comes
        /// from the argument, not from info.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected ChangeFileInProgressException(ChangeFile changeFile, SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
            _changeFile = changeFile;
        }

        public ChangeFileInProgressException(string message) : base(message)
        {
        }

        public ChangeFileInProgressException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ChangeFileInProgressException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Callers must expect null when the exception was built from a message alone.
        /// </summary>
        public ChangeFile ChangeFile => _changeFile;
    }
}
