/*
 * Categories of Bluetooth service update: device reply, signal strength or connection status.
 */
namespace PRIRIREX.Remote.Infrastructure.Services
{
    public enum BluetoothServiceEventType
    {
        DeviceResponse,
        SignalStrength,
        ConnectionStatus
    }
}
