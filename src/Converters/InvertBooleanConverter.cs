/*
 * Returns false only for a boxed true; false, null and any non-bool value all give true.
 * ConvertBack throws, so the binding cannot write back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// Gives the opposite of a bool.
    /// </summary>
    public class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
