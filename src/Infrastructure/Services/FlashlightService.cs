/*
 * Toggles the device flashlight through Xamarin.Essentials and remembers whether this service last
 * turned it on.
 */
using Microsoft.AppCenter.Analytics;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class FlashlightService : IFlashlightService
    {
        #region Properties
        public bool IsFlashlightOn => flashlightOn;
        #endregion

        #region Functions
        public async Task ToggleOnOff()
        {
            try
            {
                if (!flashlightOn)
                {
                    await Flashlight.TurnOnAsync();
                    // The flag changes only after the call returns, so a failed call, caught
                    // below, leaves it as it was; only switching on is tracked in analytics.
                    flashlightOn = true;
                    Analytics.TrackEvent("Flashlight:On");
                }
                else
                {
                    await Flashlight.TurnOffAsync();
                    flashlightOn = false;
                }
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Static, so every instance shares one on/off flag.
        /// </summary>
        static bool flashlightOn = false;

        #endregion
    }
}
