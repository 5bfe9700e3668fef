// Stand-in for the host's helper library (SupportTool.Helper): the answer of a message box.
namespace SupportTool.Helper.MessageBoxen
{
    public class SimpleMessageBoxModel
    {
        public bool? Result { get; set; }
    }
}
