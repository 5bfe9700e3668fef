/*
 * Shows the spinner element only while the SpinnerState is Active and collapses it for Idle, Error
 * or Success. The binding is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer;

namespace OneClickUI.Converters.SubmitPage
{
    public class SpinnerStateToSpinnerVisibleConverter : IValueConverter
    {
        /// <summary>
        /// A null or non-SpinnerState value yields Visible, so an unset binding shows the spinner.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is not SpinnerState state ? Visibility.Visible
        : state == SpinnerState.Active ? Visibility.Visible
        : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
