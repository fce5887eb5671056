/*
 * Carries a Bluetooth adapter status to event handlers. The status is set once in the constructor
 * and is read-only afterwards.
 */
using System;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class BluetoothAdapterStatusEventArgs : EventArgs
    {
        public Enums.BluetoothStatus Status { get; }

        public BluetoothAdapterStatusEventArgs(Enums.BluetoothStatus status)
        {
            Status = status;
        }
    }
}
