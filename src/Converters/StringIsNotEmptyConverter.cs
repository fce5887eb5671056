/*
 * Negates string.IsNullOrEmpty on the value cast with as, so a non-string value counts as empty
 * and gives false. A string of spaces gives true, because nothing is trimmed.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// True when the text has at least one character.
    /// </summary>
    public class StringIsNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
