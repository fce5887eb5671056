/*
 * Advanced mode contract: exposes the current status, supplies a number to display, accepts a
 * numeric user entry with a boolean result, and raises StatusChanged.
 */
using PRIRIREX.Remote.Enums;
using System;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public interface IAdvancedModeService
    {
        AdvancedModeStatus Status { get; }

        uint GetNumberToDisplay();

        bool SubmitUserEntry(uint entry);

        event EventHandler<AdvancedModeStatusChangedEventArgs> StatusChanged;

    }
}
