/*
 * Shows the bound element only while the SpinnerState is Error and collapses it for every other
 * state. The binding is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer;

namespace OneClickUI.Converters.SubmitPage
{
    public class SpinnerStateToErrorVisibleConverter : IValueConverter
    {
        /// <summary>
        /// A null or non-SpinnerState value falls into the first branch and yields Visible, so an
        /// unset binding shows the error element.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is not SpinnerState state ? Visibility.Visible
        : state == SpinnerState.Error ? Visibility.Visible
        : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
