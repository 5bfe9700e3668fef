/*
 * Holds the data for a simple message box: its text, its type and the OK button label, all fixed
 * at construction. No property has a setter, so it never raises change notifications itself.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace OneClickUI.Dialogs
{
    public class SimpleMessageBoxViewModel : ObservableObject
    {
        public SimpleMessageBoxViewModel(string messageBoxText, SimpleMessageBoxType messageBoxType, string okButtonText)
        {
            MessageBoxText = messageBoxText;
            MessageBoxType = messageBoxType;
            OkButtonText = okButtonText;
        }

        public string MessageBoxText { get; }
        public SimpleMessageBoxType MessageBoxType { get; }
        public string OkButtonText { get; }
    }
}
