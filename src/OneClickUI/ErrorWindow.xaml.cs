/*
 * Startup error window that binds to its own message property and offers buttons to open a support
 * page in the browser or to close the window, which App turns into a process exit.
 */
using System.Windows;

namespace OneClickUI
{
    /// <summary>
    /// Interaction logic for ErrorWindow.xaml
    /// </summary>
    public partial class ErrorWindow : Window
    {
        public ErrorWindow(string errorMessageForManualTicket)
        {
            ErrorMessageForManualTicket = errorMessageForManualTicket;
            // Set before InitializeComponent so the bindings created from the XAML resolve against
            // this instance.
            DataContext = this;
            InitializeComponent();
        }

        public string ErrorMessageForManualTicket { get; }

        private void OpenBrowserButton_OnClick(object sender, RoutedEventArgs e)
        {
            var url = "https://dwp.example/";
            System.Diagnostics.Process.Start("explorer.exe", url);
        }

        private void QuitButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
