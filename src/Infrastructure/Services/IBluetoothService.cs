/*
 * Bluetooth link contract: checks permissions and adapter readiness, starts and asynchronously
 * closes the connection, sends plain text or key sequences, and reports updates and adapter status
 * changes through two events.
 */
using PRIRIREX.Remote.Enums;
using System;
using System.Threading.Tasks;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public interface IBluetoothService
    {
        Task<BluetoothStatus> ValidatePermissionsEnabled();

        void Send(string text);
        void SendKeys(string[] keys);

        void StartConnecting();
        Task CloseConnection();

        event EventHandler<BluetoothServiceEventArgs> Updated;
        event EventHandler<BluetoothAdapterStatusEventArgs> AdapterStatusChange;
    }
}
