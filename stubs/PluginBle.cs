// Stand-in for Plugin.BLE (not served here): a radio that finds the stand-in peripherals the head
// puts in range. A peripheral keeps what is written to it, notifies when its holder tells it to,
// and taking it out of range drops its link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions
{
    public enum DeviceState
    {
        Disconnected,
        Connecting,
        Connected,
        Limited
    }

    public enum BluetoothState
    {
        Unknown,
        Unavailable,
        Unauthorized,
        TurningOn,
        On,
        TurningOff,
        Off
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class DeviceEventArgs : System.EventArgs
    {
        public IDevice Device { get; set; }
    }

    public class DeviceErrorEventArgs : DeviceEventArgs
    {
    }

    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public ICharacteristic Characteristic { get; set; }
    }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IAdapter
    {
        event EventHandler<DeviceEventArgs> DeviceDiscovered;
        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        bool IsScanning { get; }
        Task StartScanningForDevicesAsync();
        Task StopScanningForDevicesAsync();
        Task ConnectToDeviceAsync(IDevice device);
        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IDevice
    {
        string Name { get; }
        int Rssi { get; }
        DeviceState State { get; }
        Task<bool> UpdateRssiAsync();
        Task<IService> GetServiceAsync(Guid id);
    }

    public interface IService
    {
        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    public interface ICharacteristic
    {
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;
        byte[] Value { get; }
        Task StartUpdatesAsync();
        Task<bool> WriteAsync(byte[] data);
    }
}

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        /// <summary>
        /// The phone's Bluetooth; a test sets a new one to start from a radio no one has used.
        /// </summary>
        public static BluetoothLE Current { get; set; } = new BluetoothLE();
    }

    public class BluetoothLE
    {
        /// <summary>
        /// Set by the head, as the user turns Bluetooth on or off.
        /// </summary>
        public BluetoothState State { get; set; } = BluetoothState.On;
        public IAdapter Adapter => Radio;
        internal Radio Radio { get; } = new Radio();
    }

    /// <summary>
    /// The adapter: a scan reports each peripheral in range, and connects only to those. Like a
    /// radio, it cannot scan while Bluetooth is off.
    /// </summary>
    class Radio : IAdapter
    {
        readonly List<Peripheral> inRange = new List<Peripheral>();

        public event EventHandler<DeviceEventArgs> DeviceDiscovered = (sender, e) => { };
        public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost = (sender, e) => { };
        public bool IsScanning { get; private set; }

        public Task StartScanningForDevicesAsync()
        {
            if (CrossBluetoothLE.Current.State != BluetoothState.On)
            {
                throw new InvalidOperationException("Bluetooth is off; the radio cannot scan.");
            }
            IsScanning = true;
            foreach (var peripheral in InRange())
            {
                if (!IsScanning) break;
                DeviceDiscovered(this, new DeviceEventArgs { Device = peripheral });
            }
            IsScanning = false;
            return Task.CompletedTask;
        }

        public Task StopScanningForDevicesAsync()
        {
            IsScanning = false;
            return Task.CompletedTask;
        }

        public Task ConnectToDeviceAsync(IDevice device)
        {
            if (!InRange().Contains(device))
            {
                throw new InvalidOperationException($"{device.Name} is out of range.");
            }
            ((Peripheral)device).State = DeviceState.Connected;
            return Task.CompletedTask;
        }

        public Task DisconnectDeviceAsync(IDevice device)
        {
            ((Peripheral)device ?? throw new ArgumentNullException(nameof(device))).State = DeviceState.Disconnected;
            return Task.CompletedTask;
        }

        internal void Add(Peripheral peripheral)
        {
            lock (inRange) inRange.Add(peripheral);
        }

        internal void Remove(Peripheral peripheral)
        {
            lock (inRange) inRange.Remove(peripheral);
            if (peripheral.State != DeviceState.Connected) return;
            peripheral.State = DeviceState.Disconnected;
            DeviceConnectionLost(this, new DeviceErrorEventArgs { Device = peripheral });
        }

        List<Peripheral> InRange()
        {
            lock (inRange) return inRange.ToList();
        }
    }

    /// <summary>
    /// A stand-in peripheral with one service that holds one characteristic.
    /// </summary>
    public class Peripheral : IDevice, IService, ICharacteristic
    {
        readonly Guid serviceId;
        readonly Guid characteristicId;
        readonly List<string> written = new List<string>();

        public Peripheral(string name, int rssi, Guid serviceId, Guid characteristicId)
        {
            Name = name;
            Rssi = rssi;
            this.serviceId = serviceId;
            this.characteristicId = characteristicId;
        }

        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated = (sender, e) => { };
        public string Name { get; }
        public int Rssi { get; }
        public DeviceState State { get; internal set; }
        public byte[] Value { get; private set; }

        /// <summary>
        /// True once the connected central has subscribed to notifications.
        /// </summary>
        public bool Notifying { get; private set; }

        /// <summary>
        /// Each write, decoded as the app encodes it.
        /// </summary>
        public List<string> Written
        {
            get { lock (written) return written.ToList(); }
        }

        public void PutInRange() => CrossBluetoothLE.Current.Radio.Add(this);

        public void TakeOutOfRange() => CrossBluetoothLE.Current.Radio.Remove(this);

        /// <summary>
        /// Sends text to a subscriber, as the key does when its display changes.
        /// </summary>
        public void Notify(string text)
        {
            Value = Encoding.Default.GetBytes(text);
            if (Notifying && State == DeviceState.Connected)
            {
                ValueUpdated(this, new CharacteristicUpdatedEventArgs { Characteristic = this });
            }
        }

        public Task<bool> UpdateRssiAsync() => Task.FromResult(State == DeviceState.Connected);

        public Task<IService> GetServiceAsync(Guid id) => Task.FromResult(id == serviceId ? (IService)this : null);

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id) =>
            Task.FromResult(id == characteristicId ? (ICharacteristic)this : null);

        public Task StartUpdatesAsync()
        {
            Notifying = State == DeviceState.Connected;
            return Task.CompletedTask;
        }

        public Task<bool> WriteAsync(byte[] data)
        {
            if (State != DeviceState.Connected)
            {
                throw new InvalidOperationException($"{Name} is not connected.");
            }
            lock (written) written.Add(Encoding.Default.GetString(data));
            return Task.FromResult(true);
        }
    }
}
