/*
 * Looks up a colour resource in the running Application by key: ActiveGreen for
 * AdvancedModeStatus.Enabled, and DisabledRed for everything else, null included. Both keys must
 * exist in the app's resources, since the dictionary indexer throws for a missing key.
 */
using System;
using System.Globalization;
using PRIRIREX.Remote.Enums;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Converters
{
    /// <summary>
    /// Colours the advanced mode status: ActiveGreen when enabled, DisabledRed otherwise.
    /// </summary>
    public class EnableTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Application.Current.Resources[value is AdvancedModeStatus.Enabled ? "ActiveGreen" : "DisabledRed"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
