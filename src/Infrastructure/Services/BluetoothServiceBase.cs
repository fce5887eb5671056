/*
 * Finds a Bluetooth LE key whose advertised name contains PRIRIREX_BT_Key, connects to it,
 * subscribes to notifications on its data characteristic and writes commands to it, reporting
 * everything through the Updated event. Control runs from StartConnecting to a scan, and from the
 * first matching discovery to connecting and subscribing. A lost connection, or a timer tick that
 * sees Disconnected, leads to CloseConnection and then a new scan. The connected device and the
 * two-second timer are static, so all instances share them, while the adapter, service and
 * characteristic belong to each instance. Subclasses supply the platform permission check that
 * each tick runs.
 */
using PRIRIREX.Remote.Enums;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public abstract class BluetoothServiceBase : IBluetoothService
    {
        #region Constants
        /// <summary>
        /// Service and characteristic UUIDs looked up on the connected device; UuidSmcData is
        /// subscribed to for responses and UuidSmcConfig is the one written to.
        /// </summary>
        public static readonly Guid UuidSmcService = new Guid("49535343-FE7D-4AE5-8FA9-9FAFD205E455");
        public static readonly Guid UuidSmcData = new Guid("49535343-1E4D-4BD9-BA61-23C647249616");
        public static readonly Guid UuidSmcConfig = new Guid("49535343-1E4D-4BD9-BA61-23C647249616");
        #endregion
        #region Members
        private BluetoothStatus currentBluetoothStatus;
        private IAdapter adapter;
        private static IDevice connectedDevice;
        private IService service;
        private ICharacteristic readCharacteristic;
        /// <summary>
        /// Ticks every 2000 ms once a connection is made; System.Timers raises Elapsed on a
        /// thread-pool thread, not the UI thread.
        /// </summary>
        protected static readonly Timer connectionTimer = new Timer(2000);
        #endregion
        #region Events
        /// <summary>
        /// Initialized with empty handlers so the events can be raised without a null check.
        /// </summary>
        public event EventHandler<BluetoothServiceEventArgs> Updated = (a, b) => { };
        public event EventHandler<BluetoothAdapterStatusEventArgs> AdapterStatusChange = (a, b) => { };
        #endregion
        #region Function
        public BluetoothServiceBase()
        {
            // Every tick rechecks permissions and the signal strength, and once the device reports
            // Disconnected it stops itself and hands over to HandleDisconnect, which scans again.
            connectionTimer.Elapsed += async (sender, e) =>
            {
                CurrentBluetoothStatus = await ValidatePermissionsEnabled();
                DispatchSignalStrengthUpdate();
                if (connectedDevice?.State == Plugin.BLE.Abstractions.DeviceState.Disconnected)
                {
                    connectionTimer.Stop();
                    HandleDisconnect();
                }
            };
        }
        public void StartConnecting()
        {
            // Scanning runs on a separate thread so the caller returns at once; it can be called
            // again because StartScanning checks IsScanning first. A scan that cannot start (Bluetooth
            // off) is dropped, as a failed send is, rather than ending the app.
            new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
            {
                try
                {
                    await StartScanning();
                }
                catch (Exception)
                {
                }
            })).Start();
        }
        public abstract Task<BluetoothStatus> ValidatePermissionsEnabled();
        #endregion
        #region Properties
        protected BluetoothStatus CurrentBluetoothStatus
        {
            get
            {
                return currentBluetoothStatus;
            }
            set
            {
                if (value != currentBluetoothStatus)
                {
                    // The event is raised before the field is set, so a handler that reads
                    // CurrentBluetoothStatus still sees the previous value; setting the same value
                    // raises nothing.
                    AdapterStatusChange(this, new BluetoothAdapterStatusEventArgs(value));
                    currentBluetoothStatus = value;
                }
            }
        }
        private async Task StartScanning()
        {
            var _ = CrossBluetoothLE.Current;
            // The handlers are attached only while adapter is null; CloseConnection clears adapter,
            // so the next scan fetches the shared adapter again, first detaching the handlers it
            // already holds so that each runs once.
            if (adapter == null)
            {
                adapter = CrossBluetoothLE.Current.Adapter;
                adapter.DeviceDiscovered -= HandleDeviceDiscovered;
                adapter.DeviceDiscovered += HandleDeviceDiscovered;
                adapter.DeviceConnectionLost -= HandleDeviceConnectionLost;
                adapter.DeviceConnectionLost += HandleDeviceConnectionLost;
            }

            // Reported on every call, even when a scan is already running and no new one starts.
            DispatchConnectionUpdate("Searching...");
            if (!adapter.IsScanning)
            {
                await adapter.StartScanningForDevicesAsync();
            }
        }
        private void HandleDeviceDiscovered(object sender, Plugin.BLE.Abstractions.EventArgs.DeviceEventArgs e)
        {
            // Only names containing "PRIRIREX_BT_Key" are taken, and only while nothing is
            // connected; a null name is skipped.
            if (NotPririrexDevice(e.Device.Name) || (connectedDevice != null)) return;
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    try
                    {
                        // A failure to stop the scan is ignored, so the connection attempt still
                        // goes ahead.
                        await adapter.StopScanningForDevicesAsync();
                    }
                    catch (Exception)
                    {
                    }

                    // Set before connecting, so discoveries that arrive during the connect are
                    // ignored; the outer catch clears it if connecting fails, so a later discovery
                    // can try again.
                    connectedDevice = e.Device;
                    await adapter.ConnectToDeviceAsync(e.Device);
                    DispatchConnectionUpdate("Connected...");
                    // The timer starts right after connecting, before the service lookup, so
                    // permission and signal polling runs even if the lookups below fail.
                    connectionTimer.Start();

                    try
                    {
                        // A failed service or characteristic lookup is swallowed, leaving the
                        // device connected without response notifications; with service still
                        // null, sends fail inside their own catch and are dropped.
                        service = await connectedDevice.GetServiceAsync(UuidSmcService);
                        try
                        {
                            readCharacteristic = await service.GetCharacteristicAsync(UuidSmcData);
                            readCharacteristic.ValueUpdated += HandleCharacteristicUpdate;
                            await readCharacteristic.StartUpdatesAsync();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                    connectedDevice = null;
                }
            });
        }
        private void HandleCharacteristicUpdate(object sender, Plugin.BLE.Abstractions.EventArgs.CharacteristicUpdatedEventArgs e)
        {
            try
            {
                // The notified bytes are decoded with Encoding.Default and published as a
                // DeviceResponse; any error while decoding or dispatching is dropped.
                DispatchDeviceResponseUpdate(Encoding.Default.GetString(e.Characteristic.Value));
                DispatchSignalStrengthUpdate();
            }
            catch (Exception)
            { }
        }
        private void HandleDeviceConnectionLost(object sender, Plugin.BLE.Abstractions.EventArgs.DeviceErrorEventArgs e)
        {
            HandleDisconnect();
        }
        private async void HandleDisconnect()
        {
            // Raised with the same ConnectionStatus type that DispatchConnectionUpdate uses, and
            // followed by a DeviceResponse of a space, a carriage return and a space.
            Updated(this, new BluetoothServiceEventArgs(BluetoothServiceEventType.ConnectionStatus, "Disconnected. Reconnecting..."));
            DispatchDeviceResponseUpdate(" \r ");
            try
            {
                // A failed close is ignored so that a new scan starts regardless.
                await CloseConnection();
            }
            catch
            {
            }
            // Scans again, so the key is connected once it is back in range.
            StartConnecting();
        }
        private void DispatchConnectionUpdate(string responseText)
        {
            Updated(this, new BluetoothServiceEventArgs(BluetoothServiceEventType.ConnectionStatus, responseText));
        }
        private void DispatchDeviceResponseUpdate(string responseText)
        {
            Updated(this, new BluetoothServiceEventArgs(BluetoothServiceEventType.DeviceResponse, responseText));
        }
        private async Task DispatchSignalStrengthUpdate()
        {
            // The RSSI is read again from the device before it is published, as integer text such
            // as "-67".
            await connectedDevice.UpdateRssiAsync();
            Updated(this, new BluetoothServiceEventArgs(BluetoothServiceEventType.SignalStrength, connectedDevice.Rssi.ToString()));
        }
        private static bool NotPririrexDevice(string name)
        {
            // Matching is case-sensitive and by substring, so any name that contains the text
            // qualifies.
            return name == null || !name.Contains("PRIRIREX_BT_Key");
        }
        #endregion
        #region Sending Commands
        public void Send(string text)
        {
            // A "#" command becomes a carriage return; any other text is sent as its
            // Encoding.Default bytes.
            if (text == "#")
            {
                text = "\r";
            }
            // The write runs on a new thread that marshals onto the main thread, so Send returns
            // at once, and a failed write, for example before any service is found, is silently
            // dropped.
            new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
            {
                try
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        // The characteristic is fetched again on every Send.
                        await (await service.GetCharacteristicAsync(UuidSmcConfig)).WriteAsync(System.Text.Encoding.Default.GetBytes(text));
                    });
                }
                catch (Exception)
                {
                }
            })).Start();
        }
        public void SendKeys(string[] keys)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
            {
                try
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        // Fetched once for the whole batch; each key is awaited before the next,
                        // so keys arrive in array order and a failing write stops the rest. For
                        // example, ["1","2","#"] writes "1", then "2", then a carriage return.
                        var characteristic = await service.GetCharacteristicAsync(UuidSmcConfig);
                        for (int i = 0; i < keys.Length; i++)
                        {
                            var key = keys[i];
                            if (key == "#")
                            {
                                key = "\r";
                            }
                            await characteristic.WriteAsync(System.Text.Encoding.Default.GetBytes(key));
                        }
                    });
                }
                catch (Exception)
                {
                }
            })).Start();
        }
        #endregion
        #region Closing Connection
        public async Task CloseConnection()
        {
            // If the disconnect throws, nothing below runs, and the timer and fields stay as they
            // were.
            await CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(connectedDevice);
            connectionTimer.Stop();
            connectionTimer.Enabled = false;
            // Clearing adapter makes the next StartScanning fetch it again and hook up its handlers
            // again.
            adapter = null;
            connectedDevice = null;
            service = null;
            readCharacteristic = null;
        }
        #endregion
    }
    /// <summary>
    /// Event data for Updated: Type says whether Value is a connection status text, a decoded
    /// device response or an RSSI number as text.
    /// </summary>
    public class BluetoothServiceEventArgs : EventArgs
    {
        public BluetoothServiceEventType Type { get; }
        public string Value { get; }

        public BluetoothServiceEventArgs(BluetoothServiceEventType type, string value)
        {
            Type = type;
            Value = value;
        }
    }
}
