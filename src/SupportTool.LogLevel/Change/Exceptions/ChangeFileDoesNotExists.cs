/*
 * Exception that carries the ChangeFile involved alongside the usual message and inner exception,
 * so a handler can inspect that record.
 */
namespace SupportTool.LogLevel.Change.Exceptions
{
    using System;

    /// <summary>
    /// Occurs when a change file does not exist.
    /// </summary>
    /// <seealso cref="Exception" />
    public class ChangeFileDoesNotExists : Exception
    {
        /// <summary>
        /// Set by each constructor and exposed read-only through ChangeFile; it holds whatever the
        /// caller passed, null included.
        /// </summary>
        private ChangeFile _changeFile;

        public ChangeFileDoesNotExists(ChangeFile changeFile)
        {
            _changeFile = changeFile;
        }

        public ChangeFileDoesNotExists(ChangeFile changeFile, string message)
            : base(message)
        {
            _changeFile = changeFile;
        }


        public ChangeFileDoesNotExists(ChangeFile changeFile, string message, Exception exception)
            : base(message, exception)
        {
            _changeFile = changeFile;
        }


        public ChangeFile ChangeFile
        {
            get { return _changeFile; }
        }

    }
}
