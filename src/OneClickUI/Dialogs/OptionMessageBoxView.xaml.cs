/*
 * Code-behind for a three-choice dialog that positions itself over the main window and is owned by
 * it. It records which of its close, left or right handlers ran before closing, so the caller
 * reads the flags after the dialog returns.
 */
using System.Windows;
using OneClickUI.Extensions;

namespace OneClickUI.Dialogs
{
    public partial class OptionMessageBoxView
    {
        public OptionMessageBoxView()
        {
            InitializeComponent();
            this.PositionWindow();
            Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// All three flags start false, and each handler sets only its own flag.
        /// </summary>
        public bool CloseButtonClicked { get; private set; }
        public bool LeftButtonClicked { get; private set; }
        public bool RightButtonClicked { get; private set; }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            CloseButtonClicked = true;
            Close();
        }

        private void LeftButton_Click(object sender, RoutedEventArgs e)
        {
            LeftButtonClicked = true;
            Close();
        }

        private void RightButton_Click(object sender, RoutedEventArgs e)
        {
            RightButtonClicked = true;
            Close();
        }
    }
}
