namespace SupportTool.LogLevel.Transaction.Operations
{
    /// <summary>
    ///   Defines method(s) to be used in the future in order to enable the class(es),
    ///   to be used as execute sequence events.
    /// </summary>
    interface IExecutable
    {
        /// <summary>
        /// Called by TransactionManager.Enqueue as soon as the operation is added.
        /// </summary>
        void Execute();
    }
}
