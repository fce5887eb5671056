/*
 * Backs the main screen. It exposes connection text and adapter status fed by Bluetooth service
 * events, the flashlight state and the advanced-mode status, and offers commands that navigate to
 * the search, settings and dial pages. Pausing the app closes the Bluetooth connection, and
 * connecting starts only through AttemptDeviceConnection once permissions check out.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.Navigation;
using Xamarin.Forms;

namespace PRIRIREX.Remote.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        private readonly INavigator navigator;
        private readonly INavigationService navigationService;
        private readonly IFlashlightService flashlightService;
        private readonly IBluetoothService bluetoothService;
        private readonly IUserDialogs userDialogsService;
        private readonly IAdvancedModeService advancedModeService;
        private string connectionStatus;
        private BluetoothStatus adapterStatus;

        public string ConnectionStatus
        {
            get { return connectionStatus; }
            set
            {
                connectionStatus = value;
                RaisePropertyChanged(() => ConnectionStatus);
            }
        }

        public BluetoothStatus AdapterStatus
        {
            get { return adapterStatus; }
            set
            {
                adapterStatus = value;
                RaisePropertyChanged(() => AdapterStatus);
            }
        }

        public ICommand NavigateToSearchCommand { get; }
        public ICommand NavigateToSettingsCommand { get; }
        public ICommand NavigateToDialCommand { get; }
        public ICommand ToggleFlashlightCommand { get; }
        /// <summary>
        /// Read from the service on each access. AdvancedModeService_StatusChanged raises the
        /// change notification so bindings re-read it.
        /// </summary>
        public AdvancedModeStatus AdvancedModeStatus => advancedModeService.Status;
        /// <summary>
        /// Read from the service on each access. ToggleFlashlight raises the notification after the
        /// toggle completes.
        /// </summary>
        public bool IsFlashlightOn => flashlightService.IsFlashlightOn;

        public MainViewModel(
            INavigator navigator,
            INavigationService navigationService,
            IUserDialogs userDialogsService,
            IFlashlightService flashlightService,
            IBluetoothService bluetoothService,
            IAdvancedModeService advancedModeService)
        {
            this.navigationService = navigationService;
            this.flashlightService = flashlightService;
            this.bluetoothService = bluetoothService;
            this.userDialogsService = userDialogsService;
            this.advancedModeService = advancedModeService;
            this.navigator = navigator;

            bluetoothService.Updated += HandleBluetoothUpdate;
            bluetoothService.AdapterStatusChange += HandleBluetoothAdapterStatusUpdate;
            advancedModeService.StatusChanged += AdvancedModeService_StatusChanged;
            NavigateToSettingsCommand = new Command(NavigateToSetting);
            // The async lambda becomes a fire-and-forget action. Inside it, the property
            // notification waits for the toggle, but the command itself returns at once.
            ToggleFlashlightCommand = new Command(async () => { await ToggleFlashlight(); });
            NavigateToSearchCommand = new Command(NavigateToSearch);
            NavigateToDialCommand = new Command(NavigateToDial);

            // These handlers run when a message with one of these names is sent with an
            // INativeApplication sender.
            MessagingCenter.Subscribe<INativeApplication>(this, "AppPaused", HandleAppPaused);
            MessagingCenter.Subscribe<INativeApplication>(this, "AppStarted", HandleAppStarted);
        }

        private void HandleAppStarted(INativeApplication obj)
        {
        }

        private void HandleAppPaused(INativeApplication obj)
        {
            bluetoothService.CloseConnection();
        }

        private void HandleBluetoothAdapterStatusUpdate(object sender, BluetoothAdapterStatusEventArgs e)
        {
            AdapterStatus = e.Status;
        }

        private void AdvancedModeService_StatusChanged(object sender, AdvancedModeStatusChangedEventArgs e)
        {
            RaisePropertyChanged("AdvancedModeStatus");
        }

        private void HandleBluetoothUpdate(object sender, BluetoothServiceEventArgs e)
        {
            // Blank or whitespace values are ignored, so the status text keeps its last value.
            // Value must not be null.
            if (e.Value.Trim() == string.Empty) return;
            // Other event types, such as device responses, leave this view model unchanged.
            switch (e.Type)
            {
                case BluetoothServiceEventType.SignalStrength:
                    // The signal strength is wrapped, so "-60" shows as "Connected -60dB".
                    ConnectionStatus = "Connected " + e.Value + "dB";
                    break;
                case BluetoothServiceEventType.ConnectionStatus:
                    ConnectionStatus = e.Value;
                    break;
            }
        }

        private async Task ToggleFlashlight()
        {
            await flashlightService.ToggleOnOff();
            RaisePropertyChanged("IsFlashlightOn");
        }

        private void NavigateToSetting()
        {
            // Compares exact types so the settings page is not stacked on itself. A page must
            // already be showing, because CurrentPage is dereferenced here.
            if (navigator.CurrentPage.GetType() != typeof(SettingsPage))
            {
                navigator.NavigateTo(nameof(SettingsPage));
            }
        }

        private void NavigateToSearch()
        {
            navigator.NavigateTo(nameof(SearchPage));
        }

        private void NavigateToDial()
        {
            // The dial page starts a fresh history, so back navigation cannot go past it.
            navigator.NavigateTo(nameof(DialPage), preserveHistory: false);
        }

        public async Task AttemptDeviceConnection()
        {
            // The permission check is awaited first, and connecting starts only when it reports
            // Available.
            var bluetoothStatus = await bluetoothService.ValidatePermissionsEnabled();
            if (bluetoothStatus == BluetoothStatus.Available)
            {
                bluetoothService.StartConnecting();
            }
            // The adapter status is set from the check in every case, including unavailable
            // results.
            AdapterStatus = bluetoothStatus;
        }
    }
}
