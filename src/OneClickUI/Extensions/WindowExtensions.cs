/*
 * Sizes and places a dialog window over the application's main window. PositionWindow reads the
 * main window's state: when maximized it copies the on-screen top-left through GetWindowTop and
 * GetWindowLeft, and when normal it copies Top and Left. When the main window is minimized or
 * absent, the dialog gets minimum sizes and is centered on its owner. Except when there is no main
 * window, the dialog then takes the main window's actual height and width.
 */
using System.Reflection;
using System.Windows;

namespace OneClickUI.Extensions
{
    public static class WindowExtensions
    {
        public static double GetWindowLeft(this Window window)
        {
            // While a window is maximized, Left can still hold the restored position, so the
            // non-public field is read by reflection. If that field is not found, Left is
            // returned.
            if (window.WindowState is WindowState.Maximized)
            {
                FieldInfo? actualLeftField = typeof(Window).GetField("_actualLeft", BindingFlags.Instance | BindingFlags.NonPublic);
                if (actualLeftField != null)
                {
                    return (double)actualLeftField.GetValue(window);
                }
            }

            return window.Left;
        }

        public static double GetWindowTop(this Window window)
        {
            if (window.WindowState is WindowState.Maximized)
            {
                FieldInfo? actualTopField = typeof(Window).GetField("_actualTop", BindingFlags.Instance | BindingFlags.NonPublic);
                if (actualTopField != null)
                {
                    return (double)actualTopField.GetValue(window);
                }
            }

            return window.Top;
        }

        public static void PositionWindow(this Window window)
        {
            WindowState? windowState = Application.Current.MainWindow?.WindowState;

            // With no main window there is nothing to copy, so the dialog gets a 1200 by 680
            // minimum, is centered, and keeps its own size.
            if (!windowState.HasValue)
            {
                window.MinHeight = 680d;
                window.MinWidth = 1200d;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                return;
            }

            switch (windowState)
            {
                case WindowState.Maximized:
                    window.Top = Application.Current.MainWindow.GetWindowTop();
                    window.Left = Application.Current.MainWindow.GetWindowLeft();
                    break;
                // A minimized main window gives no useful position, so this case falls back to
                // centering, as when there is no main window.
                case WindowState.Minimized:
                    window.MinHeight = 680d;
                    window.MinWidth = 1200d;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    break;
                case WindowState.Normal:
                    window.Top = Application.Current.MainWindow?.Top ?? 0;
                    window.Left = Application.Current.MainWindow?.Left ?? 0;
                    break;
            }

            // ActualHeight and ActualWidth are the rendered size, so a maximized main window
            // passes its full on-screen size to the dialog.
            window.Height = Application.Current.MainWindow?.ActualHeight ?? window.ActualHeight;
            window.Width = Application.Current.MainWindow?.ActualWidth ?? window.ActualWidth;
        }
    }
}
