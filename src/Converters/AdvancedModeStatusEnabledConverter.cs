/*
 * Yields true only for AdvancedModeStatus.Enabled; every other status, null and any other type
 * give false. ConvertBack throws, so a two-way binding would fail when writing back.
 */
using System;
using System.Globalization;
using PRIRIREX.Remote.Enums;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// True once advanced mode is enabled.
    /// </summary>
    public class AdvancedModeStatusEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AdvancedModeStatus.Enabled;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
