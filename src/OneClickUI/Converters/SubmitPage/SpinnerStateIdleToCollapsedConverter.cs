/*
 * Maps a SpinnerState binding value to Visibility, collapsing the target while the state is Idle
 * and showing it for every other state. It works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer;

namespace OneClickUI.Converters.SubmitPage
{
    public class SpinnerStateIdleToCollapsedConverter : IValueConverter
    {
        /// <summary>
        /// A null or non-SpinnerState value is treated like Idle and yields Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is not SpinnerState state ? Visibility.Collapsed
            : state == SpinnerState.Idle ? Visibility.Collapsed
            : Visibility.Visible;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
