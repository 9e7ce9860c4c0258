/*
 * Maps a boxed bool to Visibility with the sense inverted: true hides the element by collapsing it
 * and false shows it; the value must be a bool or the cast throws.
 */
using System;

using System.Windows.Data;
using System.Windows;

namespace Dialog.Converters
{
    public class BoolToUnvisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The binding is one-way only, so any attempt to convert back throws
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result");
        }
    }
}
