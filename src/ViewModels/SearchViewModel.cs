/*
 * Lists remote codes for selection in titled groups, together with the recently used codes from
 * history. Groups come from the remote service, using the advanced set while advanced mode is on,
 * and are reloaded whenever the mode changes. The search text filters the groups each time they
 * are read. Picking a code sends it to the dial screen over the messenger, goes back and refreshes
 * the recent list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Extensions;
using PRIRIREX.Remote.Infrastructure.Messaging;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.Models;
using PRIRIREX.Remote.Navigation;
using Xamarin.Forms;

namespace PRIRIREX.Remote.ViewModels
{
    public class SearchViewModel : ViewModelBase, INavigable
    {
        private readonly IRemoteService remoteService;
        private readonly INavigator navigator;
        private readonly ICodeHistoryService codeHistoryService;
        private List<RemoteCodeListViewModel> remoteCodeListsVms;

        private string searchText;

        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                RaisePropertyChanged(() => SearchText);
                // Filtering happens in the getter, so this notification makes bindings re-read the
                // filtered groups.
                RaisePropertyChanged(() => RemoteCodeListsVms); //recalc filter
            }
        }

        public List<RemoteCodeListViewModel> RemoteCodeListsVms
        {
            // The stored groups stay unfiltered, and SearchText is applied on each read.
            get { return remoteCodeListsVms.Filter(SearchText); }
            set
            {
                remoteCodeListsVms = value;
                RaisePropertyChanged(() => RemoteCodeListsVms);
            }
        }

        private List<RemoteCodeViewModel> recentlyUsedCodes;
        private IAdvancedModeService advancedModeService;

        public List<RemoteCodeViewModel> RecentlyUsedCodes
        {
            get { return recentlyUsedCodes; }
            set
            {
                recentlyUsedCodes = value;
                RaisePropertyChanged(() => RecentlyUsedCodes);
            }
        }

        public ICommand SelectCodeCommand { get; }
        public ICommand ClearSearchTextCommand { get; }

        public SearchViewModel(IRemoteService remoteService,
                               ICodeHistoryService codeHistoryService,
                               IAdvancedModeService advancedModeService,
                               INavigator navigator)
        {
            this.remoteService = remoteService;
            this.navigator = navigator;
            this.codeHistoryService = codeHistoryService;
            this.advancedModeService = advancedModeService;
            // Starts empty so the first UpdateCodeLists call loads the groups.
            RemoteCodeListsVms = new List<RemoteCodeListViewModel>();
            SelectCodeCommand = new Command<string>(SelectCode);
            ClearSearchTextCommand = new Command(HandleClearSearchText);
            // A forced reload switches the groups between the standard and advanced sets when the
            // mode changes.
            advancedModeService.StatusChanged += (sender, args) => { UpdateCodeLists(true); };
            UpdateCodeLists();
        }

        private void HandleClearSearchText()
        {
            SearchText = string.Empty;
        }

        public void OnNavigatedTo(object parameters)
        {
            UpdateCodeLists();
        }

        public void OnNavigatedFrom() { }

        private void SelectCode(string code)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent($"Code Selected:{code}");
            // DialViewModel receives this message, sends the keys and records the code.
            Messenger.Default.Send(new SendKeysToDial {Keys = code});
            // GoBack is throttled and does nothing if another GoBack ran less than a second ago.
            navigator.GoBack();
            UpdateCodeLists();
        }

        private void UpdateCodeLists(bool forceRefresh = false)
        {
            // Recent codes are rebuilt on every update, unlike the groups below.
            RecentlyUsedCodes = codeHistoryService.LastUsedCodes().Select(x => x.ToViewModel()).ToList();

            // Groups load only when the list read back through the filter is empty, or when
            // forced.
            if (RemoteCodeListsVms.Count == 0 || forceRefresh)
            {
                RemoteCodeListsVms = advancedModeService.Status == AdvancedModeStatus.Enabled
                    ? remoteService.GetAdvancedCodes().ToViewModels()
                    : remoteService.GetCodes().ToViewModels();
            }
        }
    }
}
