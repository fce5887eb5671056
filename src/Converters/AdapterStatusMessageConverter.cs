/*
 * Turns a BluetoothStatus into the sentence a binding shows, with four failure cases and one
 * catch-all. It converts one way only; ConvertBack throws, so a two-way binding would fail on
 * write-back.
 */
using System;
using System.Globalization;
using PRIRIREX.Remote.Enums;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// Gives the Bluetooth banner's sentence for a status.
    /// </summary>
    public class AdapterStatusMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case BluetoothStatus.NotSupported:
                    return "Bluetooth is not supported on this device.";
                case BluetoothStatus.NotEnabled:
                    return "Bluetooth is turned off.";
                case BluetoothStatus.LocationServicesDisabled:
                    return "Location services are turned off.";
                case BluetoothStatus.LocationPermissionsNotGranted:
                    return "Location permission is not granted.";
                // Anything else lands here, including Available, null or a value of another type,
                // so the text reports Bluetooth as available whenever the value is not one of the
                // four failures above.
                default:
                    return "Bluetooth is available.";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
