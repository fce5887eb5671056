/*
 * Drives a two-line dial display. Key presses are sent one at a time over Bluetooth and echoed on
 * the bottom line, device responses fill the top line, and whole codes arriving through the
 * messenger are sent in one go. Finished codes go to the code history. A second consecutive star
 * is refused with an alert unless advanced mode is on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Infrastructure.Messaging;
using PRIRIREX.Remote.Infrastructure.Services;
using Xamarin.Forms;

namespace PRIRIREX.Remote.ViewModels
{
    public class DialViewModel : ViewModelBase
    {
        private readonly IUserDialogs userDialogsService;
        private readonly IAdvancedModeService advancedModeService;
        private readonly IBluetoothService bluetoothService;
        private readonly ICodeHistoryService codeHistoryService;
        public const string DefaultText = "PRIRIREX MonoVue";
        /// <summary>
        /// True while the user is mid-entry. It keeps device responses from overwriting the bottom
        /// line and decides whether the next key starts a fresh line.
        /// </summary>
        private bool userIsTyping;
        /// <summary>
        /// Set when the last accepted key was a star, so the next star counts as a double.
        /// </summary>
        private bool singleStarPressed;
        private string topDisplayText;

        public string TopDisplayText
        {
            get { return topDisplayText; }
            private set
            {
                topDisplayText = value;
                RaisePropertyChanged(() => TopDisplayText);
            }
        }

        private string bottomDisplayText;

        public string BottomDisplayText
        {
            get { return bottomDisplayText; }
            private set
            {
                bottomDisplayText = value;
                RaisePropertyChanged(() => BottomDisplayText);
            }
        }

        public ICommand EnterKeyPressCommand { get; }
        public List<object> Pages { get; }

        public DialViewModel(IBluetoothService bluetoothService,
                             IAdvancedModeService advancedModeService,
                             IUserDialogs userDialogsService,
                             ICodeHistoryService codeHistoryService)
        {
            this.bluetoothService = bluetoothService;
            this.advancedModeService = advancedModeService;
            this.userDialogsService = userDialogsService;
            this.codeHistoryService = codeHistoryService;
            bluetoothService.Updated += HandleBluetoothUpdate;

            EnterKeyPressCommand = new Command<string>(EnterKeyPress);
            TopDisplayText = DefaultText;

            // Pages of the dial view, each pointing back at this view model.
            Pages = new List<object>
            {
                new DialPadViewModel {ParentViewModel = this},
                new ExpandedDisplayViewModel {ParentViewModel = this}
            };

            // Codes chosen elsewhere arrive here through the default messenger.
            Messenger.Default.Register<SendKeysToDial>(this, HandleSendKeysToDial);
        }

        private void HandleSendKeysToDial(SendKeysToDial keysToDial)
        {
            BottomDisplayText = string.Join("", keysToDial.Keys);
            // Each character becomes its own key string, so "*12#" is sent as "*", "1", "2", "#".
            var arrayOfCode = keysToDial.Keys.ToCharArray().Select(c => c.ToString()).ToArray();
            bluetoothService.SendKeys(arrayOfCode);
            codeHistoryService.SaveUsedCode(BottomDisplayText);
        }

        private void HandleBluetoothUpdate(object sender, BluetoothServiceEventArgs e)
        {
            if (e.Type == BluetoothServiceEventType.DeviceResponse)
            {
                DisplayDeviceResponse(e.Value);
            }
        }

        private void DisplayDeviceResponse(string response)
        {
            // A response containing a carriage return always splits into at least two parts. For
            // "A\rB" the top line shows "B" and, unless the user is typing, the bottom line shows
            // "A".
            if (response.Contains("\r"))
            {
                var resultLines = response.Split('\r');
                TopDisplayText = resultLines[1];
                if (userIsTyping) return;
                BottomDisplayText = resultLines[0];
            }
            else
            {
                TopDisplayText = response;
            }
        }

        private void EnterKeyPress(string keyValue)
        {
            // A refused key is replaced by a carriage return, which ends the entry.
            if (!IsValidInput(keyValue))
            {
                userIsTyping = false;
                keyValue = "\r";
            }

            // The first key of a new entry clears the previous bottom text.
            if (!userIsTyping)
            {
                BottomDisplayText = string.Empty;
            }

            // "#" or a carriage return ends the entry, and any other key keeps it open. Pressing
            // "1", "2", "#" shows "12#".
            userIsTyping = keyValue != "#" && keyValue != "\r";
            BottomDisplayText += keyValue;
            bluetoothService.Send(keyValue);

            // Only entries ended by "#" are saved, so "12#" is recorded while a carriage return
            // ends an entry unsaved.
            if (!userIsTyping && keyValue != "\r")
            {
                codeHistoryService.SaveUsedCode(BottomDisplayText);
            }
        }

        private bool IsValidInput(string keyValue)
        {
            if (keyValue == "*")
            {
                if (singleStarPressed)
                {
                    // A second star is allowed only in advanced mode. When it is allowed, the flag
                    // stays set, so a third star also counts as a double.
                    if (advancedModeService.Status != AdvancedModeStatus.Enabled)
                    {
                        userDialogsService.Alert("Engineering Mode required for Double ** Functions.", "Error", "OK");
                        // Clearing the flag means the next star starts a new pair instead of
                        // raising the alert again.
                        singleStarPressed = false;
                        return false;
                    }
                }
                else
                {
                    singleStarPressed = true;
                }
            }
            else
            {
                singleStarPressed = false;
            }
            
            return true;
        }
    }
}
