/*
 * Reads the plugin's current adapter state once per call and returns an already completed task
 * holding the matching BluetoothStatus, so awaiting it never waits.
 */
using PRIRIREX.Remote.Enums;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using System.Threading.Tasks;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    /// <summary>
    /// Maps the adapter state reported by the plugin to the app's BluetoothStatus.
    /// </summary>
    public class BluetoothService : BluetoothServiceBase
    {
        public override Task<BluetoothStatus> ValidatePermissionsEnabled()
        {
            switch (CrossBluetoothLE.Current.State)
            {
                case BluetoothState.On:
                    return Task.FromResult(BluetoothStatus.Available);
                case BluetoothState.Unavailable:
                    return Task.FromResult(BluetoothStatus.NotSupported);
                // An Unauthorized adapter is reported as missing location permission.
                case BluetoothState.Unauthorized:
                    return Task.FromResult(BluetoothStatus.LocationPermissionsNotGranted);
                // Off, Unknown, TurningOn and TurningOff all land here, so a radio that is still
                // turning on is reported as turned off.
                default:
                    return Task.FromResult(BluetoothStatus.NotEnabled);
            }
        }
    }
}
