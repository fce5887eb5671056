/*
 * Builds the app's object graph and its first screen. The constructor registers view models and
 * services in the SimpleIoc default container, including an INavigator factory that maps page keys
 * to page builders, and an INavigationService that is configured only when none is registered yet.
 * OnStart then starts App Center, resolves the navigation proxy and navigator, and calls
 * SetRootPage. SetRootPage points the proxy's commands at the main page's view-loading methods
 * before its first NavigateTo call.
 */
using System;
using GalaSoft.MvvmLight.Ioc;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.ViewModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PRIRIREX.Remote.Extensions;
using PRIRIREX.Remote.Navigation;
using Xamarin.Forms;

namespace PRIRIREX.Remote
{
    public partial class App : Application
    {

        #region Private members

        /// <summary>
        /// Both fields stay null until LoadOwnDependencies runs in OnStart, and SetRootPage
        /// dereferences them, so that order must hold.
        /// </summary>
        INavigationProxy navigationProxy;
        INavigator navigator;

        #endregion

        private static ViewModelLocator locator;
        /// <summary>
        /// Created on first read and reused for every later read.
        /// </summary>
        public static ViewModelLocator Locator =>
            locator ?? (locator = new ViewModelLocator());

        public App()
        {
            InitializeComponent();

            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<DialViewModel>();
            SimpleIoc.Default.Register<SettingsViewModel>();
            SimpleIoc.Default.Register<SearchViewModel>();

            SimpleIoc.Default.RegisterOnce<Acr.UserDialogs.IUserDialogs>(() => Acr.UserDialogs.UserDialogs.Instance);

            SimpleIoc.Default.RegisterOnce<INavigationProxy, NavigationProxy>();

            // The factory runs when INavigator is first resolved, in LoadOwnDependencies. Each
            // page builder resolves its view model only when that page is built, and binds it as
            // the page's BindingContext.
            SimpleIoc.Default.RegisterOnce<INavigator>(() =>
            {
                var navigator = new Navigator(SimpleIoc.Default.GetInstance<INavigationProxy>());

                navigator.Register("SettingsPage", () => new SettingsPage { BindingContext = SimpleIoc.Default.GetInstance<SettingsViewModel>() });
                navigator.Register("SearchPage", () => new SearchPage { BindingContext = SimpleIoc.Default.GetInstance<SearchViewModel>() });
                navigator.Register("DialPage", () => new DialPage { BindingContext = SimpleIoc.Default.GetInstance<DialViewModel>() });

                return navigator;
            });

            INavigationService navigationService;

            // Reuses an existing registration instead of registering a second factory for the same
            // interface.
            if (!SimpleIoc.Default.IsRegistered<INavigationService>())
            {
                navigationService = new NavigationService();
                // These keys are separate from the navigator's string keys; for example, DialPage
                // is known only to the navigator.
                navigationService.Configure(AppPages.MainPage, typeof(MainPage));
                navigationService.Configure(AppPages.SettingsPage, typeof(SettingsPage));
                navigationService.Configure(AppPages.SearchPage, typeof(SearchPage));

                SimpleIoc.Default.Register<INavigationService>(() => navigationService);
            }
            else
            {
                navigationService = SimpleIoc.Default.GetInstance<INavigationService>();
            }

            SimpleIoc.Default.RegisterOnce<IRemoteService>(() => new RemoteService());

            SimpleIoc.Default.RegisterOnce<IFlashlightService>(() => new FlashlightService());

            SimpleIoc.Default.RegisterOnce<ICodeHistoryService, CodeHistoryService>();

            SimpleIoc.Default.RegisterOnce<IAdvancedModeService, AdvancedModeService>();

            SimpleIoc.Default.RegisterOnce<IPreferencesService, PreferencesService>();

            SimpleIoc.Default.RegisterOnce<IBluetoothService, BluetoothService>();
        }

        private void SetRootPage()
        {

            var mainPage = new MainPage();

            // The parameter must be a NavigationParameter, or the cast throws. The page is loaded
            // into the main page first, and only then does its INavigable view model get
            // OnNavigatedTo, on a task-pool thread that is awaited.
            navigationProxy.Command = new Command(async (object parameter) =>
            {

                var navParam = (NavigationParameter)parameter;

                await mainPage.LoadView(navParam.Page, navParam.PreserveHistory);

                if (navParam.Page.BindingContext != null && navParam.Page.BindingContext is INavigable)
                {
                    await System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        (navParam.Page.BindingContext as INavigable).OnNavigatedTo(navParam.Parameters);
                    });
                }
            });

            // The parameter is the view being returned to. After the main page goes back to it,
            // its INavigable view model is notified with null parameters.
            navigationProxy.GoBackCommand = new Command(async (object parameter) =>
            {

                var view = (View)parameter;

                await mainPage.GoBack(view);

                if (view.BindingContext != null && view.BindingContext is INavigable)
                {
                    await System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        (view.BindingContext as INavigable).OnNavigatedTo(null);
                    });
                }
            });

            navigationProxy.ShowModalCommand = new Command(async (object parameter) =>
            {
                await mainPage.LoadModalView((View)parameter);
            });

            // Takes no parameter and closes whatever modal view the main page shows.
            navigationProxy.CloseModalCommand = new Command(async () =>
            {
                await mainPage.CloseModalView();
            });

            var mainViewModel = SimpleIoc.Default.GetInstance<MainViewModel>();

            mainPage.BindingContext = mainViewModel;
            // The main page must be the application's root before the first navigation, so its
            // LoadView call has somewhere to show content.
            Application.Current.MainPage = mainPage;

            // Shows the dial page through the navigator as the first content.
            navigator.NavigateTo("DialPage");

        }

        #region Application lifecycle

        protected override void OnStart()
        {
            // Analytics and crash reporting start before the dependencies and the root page are
            // set up.
            AppCenter.Start("android=<app-center-secret>;",
                              typeof(Analytics), typeof(Crashes));

            LoadOwnDependencies();
            SetRootPage();

        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {

        }

        /// <summary>
        /// Resolving INavigator here runs its registered factory, which builds the navigator around
        /// the already-registered proxy.
        /// </summary>
        private void LoadOwnDependencies()
        {
            navigationProxy = SimpleIoc.Default.GetInstance<INavigationProxy>();
            navigator = SimpleIoc.Default.GetInstance<INavigator>();
        }

        #endregion

    }
}
