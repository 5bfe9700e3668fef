/*
 * Code-behind for a one-button message box that closes from its close handler, on a stylus press
 * or on a mouse button release. It positions itself over the main window and tries to become owned
 * by it.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using OneClick.CrossCutting;
using OneClickUI.Extensions;

namespace OneClickUI.Dialogs
{
    public partial class SimpleMessageBoxView
    {
        private static readonly ILogger Logger = LoggerProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SimpleMessageBoxView()
        {
            InitializeComponent();
            this.PositionWindow();
            // Setting Owner can throw, for instance when the main window has not been shown yet.
            // The failure is then only logged as a warning and the box stays unowned.
            try
            {
                Owner = Application.Current.MainWindow;
            }
            catch (Exception e)
            {
                Logger.LogWarning(e, "Setting owner of simple message box view to main window failed.");
            }
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SimpleMessageBoxView_OnStylusDown(object sender, StylusEventArgs e)
        {
            Close();
        }

        private void SupportToolSimpleMessageBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
