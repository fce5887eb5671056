/*
 * Makes the shared SimpleIoc container the service locator and registers three view models and the
 * dialog service on construction. Each property then asks that container for its instance.
 */
using Acr.UserDialogs;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.Navigation;
using PRIRIREX.Remote.ViewModels;

namespace PRIRIREX.Remote
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<SettingsViewModel>();
            SimpleIoc.Default.Register<SearchViewModel>();
            // Registered through a factory that returns the shared UserDialogs.Instance.
            SimpleIoc.Default.Register<IUserDialogs>(() => UserDialogs.Instance);
        }

        public MainViewModel MainViewModel => ServiceLocator.Current.GetInstance<MainViewModel>();

        /// <summary>
        /// Typed as object, so bindings get the instance without its concrete type.
        /// </summary>
        public object SettingsViewModel => ServiceLocator.Current.GetInstance<SettingsViewModel>();
        public object SearchViewModel => ServiceLocator.Current.GetInstance<SearchViewModel>();
    }
}
