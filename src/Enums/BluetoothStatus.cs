/*
 * Outcome of a Bluetooth readiness check: either available, or which support, adapter, location or
 * permission condition blocks use.
 */
namespace PRIRIREX.Remote.Enums
{
    public enum BluetoothStatus
    {
        Available,
        NotSupported,
        NotEnabled,
        LocationServicesDisabled,
        LocationPermissionsNotGranted
    }
}
