using PRIRIREX.Remote.Enums;
using System;
using System.Threading.Tasks;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class BluetoothServiceEventArgs : EventArgs
    {
        public BluetoothServiceEventType Type { get; set; }
        /// <summary>
        /// Each of these is set only for its matching event Type; others stay null.
        /// </summary>
        public int? SignalStrength { get; set; }
        public bool? Connected { get; set; }
        public string Response { get; set; }
    }

    public class BluetoothAdapterStatusEventArgs : EventArgs
    {
        public BluetoothStatus Status { get; set; }
    }

    /// <summary>
    /// Connection, permission checks and sending for the remote link; results arrive through
    /// events, not return values.
    /// </summary>
    public interface IBluetoothService
    {
        Task<BluetoothStatus> ValidatePermissionsEnabled();

        void Send(string text);
        void SendKeys(string[] keys);

        void StartConnecting();
        Task CloseConnection();

        /// <summary>
        /// Raised for device responses, signal strength and connection state changes.
        /// </summary>
        event EventHandler<BluetoothServiceEventArgs> Updated;
        event EventHandler<BluetoothAdapterStatusEventArgs> AdapterStatusChange;
    }
}
