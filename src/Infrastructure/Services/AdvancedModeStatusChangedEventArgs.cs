/*
 * Carries the advanced-mode status that was just set to StatusChanged handlers. The value is fixed
 * at construction.
 */
using System;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class AdvancedModeStatusChangedEventArgs : EventArgs
    {
        public Enums.AdvancedModeStatus Status { get; }

        public AdvancedModeStatusChangedEventArgs(Enums.AdvancedModeStatus status)
        {
            Status = status;
        }
    }
}
