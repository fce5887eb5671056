/*
 * Backs the advanced-mode settings screen. It shows the challenge number from the advanced mode
 * service, submits the user's numeric entry against it and reports the result in an alert. After a
 * submission, and on arriving at the page, the entry field is masked while the mode is enabled.
 * Cancelling goes back one page.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.Navigation;
using Xamarin.Forms;

namespace PRIRIREX.Remote.ViewModels
{
    public class SettingsViewModel : ViewModelBase, INavigable
    {
        private readonly IAdvancedModeService advancedModeService;
        private readonly INavigator navigator;
        private readonly IUserDialogs userDialogsService;
        public Enums.AdvancedModeStatus AdvancedModeStatus => advancedModeService.Status;
        private string displayedCode;

        public string DisplayedCode
        {
            get { return displayedCode; }
            set
            {
                displayedCode = value;
                RaisePropertyChanged(() => DisplayedCode);
            }
        }

        private string submittedCode;

        public string SubmittedCode
        {
            get { return submittedCode; }
            set
            {
                submittedCode = value;
                RaisePropertyChanged(() => SubmittedCode);
            }
        }

        public ICommand SubmitCodeCommand { get; }
        public ICommand CancelSubmissionCommand { get; set; }

        public SettingsViewModel(
            IUserDialogs userDialogsService,
            IAdvancedModeService advancedModeService,
            INavigator navigator)
        {
            this.advancedModeService = advancedModeService;
            this.userDialogsService = userDialogsService;
            this.navigator = navigator;
            
            // Read once, since the service draws the number only once per process.
            DisplayedCode = this.advancedModeService.GetNumberToDisplay().ToString();

            SubmitCodeCommand = new Command(SubmitCode);
            CancelSubmissionCommand = new Command(ClearSubmission);
        }

        private void ClearSubmission()
        {
            navigator.GoBack();
        }

        private void SubmitCode()
        {
            // Empty, non-numeric, negative or out-of-range text fails parsing and leaves the mode
            // unchanged.
            if (uint.TryParse(SubmittedCode, out var submittedCodeValue))
            {
                if (advancedModeService.SubmitUserEntry(submittedCodeValue))
                {
                    userDialogsService.Alert("Is now ENABLED.", "Engineering Mode:", "OK");
                }
                else
                {
                    // A wrong entry clears the field, because the service has already switched the
                    // mode off.
                    SubmittedCode = string.Empty;
                    userDialogsService.Alert("Is now DISABLED.", "Engineering Mode:", "OK");
                }
                
                // The status is read from the service, so bindings need this manual notification.
                RaisePropertyChanged(nameof(AdvancedModeStatus));
                SetSubmittedCode();
            }
            else
            {
                userDialogsService.Alert("Submitted code is in an incorrect format.", "Error:", "OK");
            }
        }

        private void SetSubmittedCode()
        {
            // While enabled, the field shows a fixed mask. Otherwise it keeps its current text,
            // which is empty after a wrong entry.
            SubmittedCode = AdvancedModeStatus == Enums.AdvancedModeStatus.Enabled ? "******" : submittedCode;
        }

        public void OnNavigatedTo(object parameters)
        {
            SetSubmittedCode();
        }

        public void OnNavigatedFrom()
        {
        }
    }
}
