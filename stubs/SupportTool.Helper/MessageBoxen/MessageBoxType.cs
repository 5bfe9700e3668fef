// Stand-in for the host's helper library (SupportTool.Helper): the buttons a message box offers.
namespace SupportTool.Helper.MessageBoxen
{
    public enum MessageBoxType
    {
        Ok,
        OkCancel
    }
}
