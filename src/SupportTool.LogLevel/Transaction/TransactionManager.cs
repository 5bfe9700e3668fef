using System;
using Common.Logging;

using System.Collections.Generic;
using SupportTool.LogLevel.Transaction.Operations;

namespace SupportTool.LogLevel.Transaction
{
    ///<summary>
    ///  Helps to track file modifications/locking/...
    ///</summary>
    public class TransactionManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TransactionManager));

        /// <summary>
        /// Null until Begin and again after Commit; Enqueue, Commit and Rollback need Begin to have
        /// been called first.
        /// </summary>
        private List<IRollbackable> _journal;

        /// <summary>
        /// Begins a Transaktion.
        /// </summary>
        public void Begin()
        {
            // Each Begin starts an empty journal and drops anything recorded before.
            _journal = new List<IRollbackable>();
        }

        /// <summary>
        /// Commits the changes.
        /// </summary>
        public void Commit()
        {
            // Disposes in reverse order of enqueueing, the same order Rollback uses, so later
            // operations are released before the ones they depend on.
            for (var i = _journal.Count - 1; i >= 0; i--)
            {
                (_journal[i] as IDisposable)?.Dispose();
            }

            _journal = null;
        }

        /// <summary>
        /// Add an operation to the TransactionManager
        /// </summary>
        /// <param name="operation">Operation which should be done</param>
        public void Enqueue(object operation)
        {
            // An operation runs before it is journaled, so if Execute throws it is never added and
            // Rollback will not undo it.
            if (operation is IExecutable)
            {
                Logger.Debug("operation is executable, execute!");
                (operation as IExecutable).Execute();
            }

            // An operation can be both executable and rollbackable; one that is neither is
            // ignored.
            if (operation is IRollbackable)
            {
                Logger.Debug("operation is rollbackable, add to journal");
                _journal.Add(operation as IRollbackable);
            }
        }

        /// <summary>
        /// Rollback
        /// </summary>
        /// <remarks>
        /// If for example the file has been locked after the backup, it has to be unlocked before the rollback. 
        /// The best example is the file "log4net.config". The file will backed up then locked and after error in 
        /// the last task the unlock must happen before the rollback of the backup.
        /// 
        /// Every operation has its own rollback. If the method only do file operations the rollback is trivial and
        /// probably backup is not needed, because it will be done though the file operations. 
        /// </remarks>
        public void Rollback()
        {
            // Walks the journal newest first, so for example an unlock that was enqueued after a
            // backup is undone before the backup is restored; the journal is kept, so it can still
            // be committed afterwards.
            for (var i = _journal.Count - 1; i >= 0; i--)
            {
                _journal[i].Rollback();
            }
        }
    }
}
