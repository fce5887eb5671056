/*
 * Gives true when the value is an enumerable with at least one item; Any() stops at the first one.
 * A string counts as a list of characters, and null or a non-enumerable value gives false.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// True when a list has items; null counts as empty.
    /// </summary>
    public class IsNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IEnumerable items && items.Cast<object>().Any();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
