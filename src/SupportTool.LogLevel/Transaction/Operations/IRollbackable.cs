namespace SupportTool.LogLevel.Transaction.Operations
{
    ///<summary>
    ///  Helps to track file modifications/locking/...
    ///
    /// Implements an iterface to rollback
    ///</summary>
    interface IRollbackable 
    {
        /// <summary>
        /// Undoes the operation's effect; TransactionManager calls it in reverse order of
        /// enqueueing.
        /// </summary>
        void Rollback();
    }
}
