/*
 * Yields true only when the bound value is AdvancedModeStatus.Disabled; null, any other status and
 * any other type give false. ConvertBack throws, so the binding must stay one way.
 */
using System;
using System.Globalization;
using PRIRIREX.Remote.Enums;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// True while advanced mode is disabled.
    /// </summary>
    public class AdvancedModeStatusDisabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AdvancedModeStatus.Disabled;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
