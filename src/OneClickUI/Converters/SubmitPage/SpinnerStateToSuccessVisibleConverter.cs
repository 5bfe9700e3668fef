/*
 * Shows the success element only while the SpinnerState is Success and collapses it for any other
 * state.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer;

namespace OneClickUI.Converters.SubmitPage
{
    public class SpinnerStateToSuccessVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-SpinnerState value takes the first branch and returns Visible.
            return value is not SpinnerState state ? Visibility.Visible
                        : state == SpinnerState.Success ? Visibility.Visible
                        : Visibility.Collapsed;
        }

        /// <summary>
        /// Throws because the conversion runs only from view model to view, so a TwoWay binding
        /// would fail on write-back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
