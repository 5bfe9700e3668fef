namespace SupportTool.LogLevel.Change
{
    /// <summary>
    /// Save the current state of loglevel transaction
    /// </summary>
    public enum ChangeStatus
    {
        /// <summary>
        /// Stored in the change file by name, so renaming a member breaks files that were already
        /// written.
        /// </summary>
        None,
        New,
        Running,
        Done,
        Failed
    }
}
