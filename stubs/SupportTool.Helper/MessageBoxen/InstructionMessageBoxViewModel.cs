// Stand-in for the host's helper library (SupportTool.Helper): what an instruction dialog shows.
using System.Windows.Media;

namespace SupportTool.Helper.MessageBoxen
{
    public class InstructionMessageBoxViewModel
    {
        public InstructionMessageBoxViewModel(SimpleMessageBoxModel model)
        {
            Model = model;
        }

        public SimpleMessageBoxModel Model { get; }
        public MessageBoxType MessageBoxType { get; set; }
        public string MessageBoxText { get; set; }
        public string OkButtonText { get; set; }
        public string ImagePath { get; set; }
        public double ImageHeight { get; set; }
        public double ImageWidth { get; set; }
        public Stretch ImageStretch { get; set; }
    }
}
