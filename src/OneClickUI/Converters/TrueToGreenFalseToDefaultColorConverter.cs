/*
 * Picks a brush for a boolean binding. True gives the green brush, while false, null or any
 * non-bool value gives the default brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace OneClickUI.Converters
{
    public class TrueToGreenFalseToDefaultColorConverter : IValueConverter
    {
        // set Custom Default color, use Hex Color -> Color.FromRgb(71,71,70) == #474746
        private readonly SolidColorBrush _defaultColor = new(Color.FromRgb(71, 71, 70));
        /// <summary>
        /// Both brushes are created once per converter instance, and the same objects are returned
        /// on every call.
        /// </summary>
        private readonly SolidColorBrush _green = new(Color.FromRgb(49, 173, 113));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts as false so that a null or non-bool value falls through to the default brush.
            bool result = false;

            if (value is bool)
            {
                result = (bool)value;
            }

            if (!result)
            {
                return _defaultColor;
            }

            return _green;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
