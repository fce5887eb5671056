/*
 * Returns true, meaning show, for every value that is not BluetoothStatus.Available. Null or a
 * value of another type also gives true, because the is pattern fails and its result is negated.
 */
using System;
using System.Globalization;
using PRIRIREX.Remote.Enums;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// Shows the Bluetooth banner for every status but Available.
    /// </summary>
    public class AdapterStatusVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is BluetoothStatus.Available);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
