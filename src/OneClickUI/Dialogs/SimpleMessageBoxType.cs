namespace OneClickUI.Dialogs
{
    /// <summary>
    /// What a simple message box tells: information or an error.
    /// </summary>
    public enum SimpleMessageBoxType
    {
        Information,
        Error
    }
}
