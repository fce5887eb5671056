/*
 * Stores app settings in Xamarin.Essentials preferences, with the list of recent codes kept as a
 * JSON string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class PreferencesService : IPreferencesService
    {
        #region Properties
        public bool IsAdvancedModeEnabled
        {
            get => Preferences.Get(nameof(IsAdvancedModeEnabled), false);
            set => Preferences.Set(nameof(IsAdvancedModeEnabled), value);
        }

        public List<string> LastUsedCodes
        {
            // A missing entry gives a new empty list. Each get deserializes a fresh list, so
            // changes to it stay local until they are assigned back through the setter.
            get => Preferences.Get(nameof(LastUsedCodes), null) == null ? new List<string>() : JsonConvert.DeserializeObject< List<string>>(Preferences.Get(nameof(LastUsedCodes), null));
            set => Preferences.Set(nameof(LastUsedCodes), JsonConvert.SerializeObject(value));
        }

        #endregion
    }
}
