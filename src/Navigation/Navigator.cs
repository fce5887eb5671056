/*
 * Keeps a stack-based page history over views built from registered factories, and hands each
 * change to the view layer through the proxy commands. Navigating forward tears down the current
 * page, then either pushes it onto the history or, when history is not kept, tears down every
 * stacked page and clears the stack. Going back tears down the current page and pops the previous
 * one. Modals are tracked apart from the history. Teardown tells a page whose binding context is
 * INavigable that it was left.
 */
using System;
using System.Collections.Generic;
using PRIRIREX.Remote.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace PRIRIREX.Remote.Navigation
{
    class Navigator : INavigator
    {
        private readonly INavigationProxy navigationProxy;

        /// <summary>
        /// Pages left by forward navigation, with the most recent on top.
        /// </summary>
        private readonly Stack<View> history;

        private View currentPage;
        private View currentModal;

        //page-key view-factory 
        private readonly Dictionary<string, Func<View>> registrations;

        public int HistoryDepth => history.Count;

        public Navigator(INavigationProxy navigationProxy)
        {
            this.navigationProxy = navigationProxy;
            history = new Stack<View>();
            registrations = new Dictionary<string, Func<View>>();
        }

        public void NavigateTo(string page, object parameters = null, bool preserveHistory = true)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent($"NavigateTo:{page}");
            // The work is queued to the main thread, so the current page and history change after
            // this method returns. The analytics event is recorded first, even when the throttle
            // later refuses the navigation.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (NavigationSupressor.CanNavigate("NavigateTo", page))
                {
                    TearDownPage(currentPage);

                    //Moving to a new main area
                    if (preserveHistory == false)
                    {
                        foreach (var historyItem in history)
                        {
                            TearDownPage(historyItem);
                        }

                        //Flatten stack
                        history.Clear();
                    }
                    else if (currentPage != null)
                    {
                        history.Push(currentPage);
                    }

                    // A new view is built from the factory on every navigation; earlier instances
                    // are not reused.
                    currentPage = ResolveView(page);

                    // Parameters travel to the view layer inside the NavigationParameter;
                    // OnNavigatedTo is not called here.
                    navigationProxy.Command?.Execute(new NavigationParameter
                    {
                        Page = currentPage,
                        Parameters = parameters,
                        PreserveHistory = preserveHistory
                    });
                }
            });
        }

        public void NavigateToModal(string page, object parameters = null)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent($"NavigateToModal:{page}");
            Device.BeginInvokeOnMainThread(() =>
            {
                if (NavigationSupressor.CanNavigate("NavigateToModal", page))
                {
                    currentModal = ResolveView(page);

                    navigationProxy.ShowModalCommand?.Execute(currentModal);

                    // Only modals get OnNavigatedTo called by the navigator itself, after the show
                    // command has run.
                    if (currentModal.BindingContext != null && currentModal.BindingContext is INavigable navigableClass)
                    {
                        navigableClass.OnNavigatedTo(parameters);
                    }
                }
            });
        }

        private View ResolveView(string pageKey)
        {
            // Throws KeyNotFoundException for a key that was never passed to Register.
            return registrations[pageKey]();
        }

        public void GoBack()
        {
            // Unlike the other navigation methods, this runs on the calling thread without
            // queueing. The throttle check comes before the depth check, so a call on empty
            // history still restarts the one-second window.
            if (NavigationSupressor.CanNavigate("GoBack"))
            {
                if (HistoryDepth == 0) return;

                if (currentPage != null)
                {
                    TearDownPage(currentPage);
                }

                currentPage = history.Pop();
                navigationProxy.GoBackCommand?.Execute(currentPage);
            }
        }

        internal void Register(string pageKey, Func<View> factory)
        {
            // Registering the same key again replaces the earlier factory.
            if (registrations.ContainsKey(pageKey))
            {
                registrations[pageKey] = factory;
            }
            else
            {
                registrations.Add(pageKey, factory);
            }
        }

        public void CloseModal()
        {
            // Closing is not throttled and does not call OnNavigatedFrom on the modal's context.
            currentModal = null;
            navigationProxy.CloseModalCommand?.Execute(null);
        }

        public bool CanGoBack => HistoryDepth > 0;

        private void TearDownPage(View view)
        {
            if (view == null) return;

            if (view.BindingContext != null && view.BindingContext is INavigable navigableClass)
            {
                navigableClass.OnNavigatedFrom();
            }
        }

        public View CurrentPage => currentPage;

        public bool HasOpenModal => currentModal != null;
    }
}
