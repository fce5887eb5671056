/*
 * Checks, without starting the app, three rules the Bluetooth jobs depend on: how the adapter
 * state from CrossBluetoothLE becomes a BluetoothStatus, which statuses show the banner and with
 * what text, and when the adapter status change event fires. Each test builds its own service or
 * converter, so the only shared state is the static CrossBluetoothLE.Current, which the
 * assembly-wide serial test run keeps from clashing with other tests.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using PRIRIREX.Remote.Converters;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Infrastructure.Services;
using Xunit;

namespace PRIRIREX.Remote.Tests
{
    /// <summary>
    /// The rules the Bluetooth jobs rest on: status mapping, the banner and status changes.
    /// </summary>
    public class BluetoothRuleTests
    {
        [Theory]
        [InlineData(BluetoothState.On, BluetoothStatus.Available)]
        [InlineData(BluetoothState.Unavailable, BluetoothStatus.NotSupported)]
        [InlineData(BluetoothState.Unauthorized, BluetoothStatus.LocationPermissionsNotGranted)]
        [InlineData(BluetoothState.Off, BluetoothStatus.NotEnabled)]
        public async Task AdapterStateMapsToStatus(BluetoothState state, BluetoothStatus expected)
        {
            // The service is expected to read the adapter state from this static instance, so it
            // is replaced before the call; states not listed here are not covered.
            CrossBluetoothLE.Current = new BluetoothLE { State = state };

            Assert.Equal(expected, await new BluetoothService().ValidatePermissionsEnabled());
        }

        [Theory]
        [InlineData(BluetoothStatus.Available, false, "Bluetooth is available.")]
        [InlineData(BluetoothStatus.NotSupported, true, "Bluetooth is not supported on this device.")]
        [InlineData(BluetoothStatus.NotEnabled, true, "Bluetooth is turned off.")]
        [InlineData(BluetoothStatus.LocationServicesDisabled, true, "Location services are turned off.")]
        [InlineData(BluetoothStatus.LocationPermissionsNotGranted, true, "Location permission is not granted.")]
        public void BannerShowsForEveryStatusButAvailable(BluetoothStatus status, bool visible, string message)
        {
            // The converters are called directly, not through a binding, and get a null parameter
            // and culture, so the checks show that neither is needed to produce the result.
            Assert.Equal(visible, new AdapterStatusVisibilityConverter().Convert(status, typeof(bool), null, null));
            Assert.Equal(message, new AdapterStatusMessageConverter().Convert(status, typeof(string), null, null));
        }

        [Fact]
        public void AdapterStatusChangeIsRaisedOnlyOnARealChange()
        {
            var service = new StatusProbe();
            var raised = new List<BluetoothStatus>();
            // Only the status each event carries is recorded, so the final assertion checks both
            // how many events fired and their order.
            service.AdapterStatusChange += (sender, e) => raised.Add(e.Status);

            service.Status = BluetoothStatus.Available;
            // Of the four assignments, the first Available and the repeated NotEnabled raise
            // nothing, so only two events arrive: NotEnabled, then Available.
            service.Status = BluetoothStatus.NotEnabled;
            service.Status = BluetoothStatus.NotEnabled;
            service.Status = BluetoothStatus.Available;

            Assert.Equal(new[] { BluetoothStatus.NotEnabled, BluetoothStatus.Available }, raised);
        }

        /// <summary>
        /// Exposes a write-only Status so the test can drive the inherited CurrentBluetoothStatus
        /// setter directly, with no adapter involved.
        /// </summary>
        class StatusProbe : BluetoothService
        {
            public BluetoothStatus Status
            {
                set => CurrentBluetoothStatus = value;
            }
        }
    }
}
