/*
 * Extends the simple message box view model with fixed labels for a left and a right button, and
 * passes the message, type and OK text to the base constructor.
 */
namespace OneClickUI.Dialogs
{
    public class OptionMessageBoxViewModel : SimpleMessageBoxViewModel
    {
        public OptionMessageBoxViewModel(string messageBoxText, SimpleMessageBoxType messageBoxType, string okButtonText, string leftButtonText, string rightButtonText)
        : base(messageBoxText, messageBoxType, okButtonText)
        {
            LeftButtonText = leftButtonText;
            RightButtonText = rightButtonText;
        }

        public string LeftButtonText { get; }
        public string RightButtonText { get; }
    }
}
