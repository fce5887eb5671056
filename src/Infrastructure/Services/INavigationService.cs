/*
 * Page-key navigation contract: Configure maps an AppPages key to a page type, Initialize supplies
 * the NavigationPage, and NavigateTo, optionally with a parameter, or GoBack move between pages.
 */
using System;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public interface INavigationService
    {
        void GoBack();

        void NavigateTo(AppPages pageKey);

        void NavigateTo(AppPages pageKey, object parameter);

        void Configure(AppPages pageKey, Type pageType);

        void Initialize(NavigationPage navigation);
    }
}
