/*
 * Maps page keys to page types and pushes new instances onto a Xamarin.Forms NavigationPage.
 * Configure fills the map and Initialize supplies the NavigationPage, and both must run before
 * NavigateTo, GoBack or CurrentPageKey. A page is created by reflection, using either a
 * parameterless constructor or one whose single parameter type matches the argument. Reads and
 * writes of the map are serialized by locking it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Also serves as the lock object for the lookups and updates.
        /// </summary>
        private readonly Dictionary<AppPages, Type> _pagesByKey = new Dictionary<AppPages, Type>();
        private NavigationPage _navigation;

        public string CurrentPageKey
        {
            get
            {
                lock (_pagesByKey)
                {
                    if (_navigation.CurrentPage == null)
                    {
                        return null;
                    }

                    var pageType = _navigation.CurrentPage.GetType();

                    // Reverse lookup from the current page's type to its key; a page type that was
                    // never configured yields null, and if several keys map to one type, the first
                    // found is returned.
                    return _pagesByKey.ContainsValue(pageType) ? _pagesByKey.First(p => p.Value == pageType).Key.ToString() : null;
                }
            }
        }

        public void GoBack()
        {
            // Pops the top page from the stack given to Initialize.
            _navigation.PopAsync();
        }

        public void NavigateTo(AppPages pageKey)
        {
            NavigateTo(pageKey, null);
        }

        public void NavigateTo(AppPages pageKey, object parameter)
        {
            // The navigation is tracked in analytics before the key is checked, so an unknown key
            // is still recorded.
            Analytics.TrackEvent($"NavigateTo:{pageKey}");
            lock (_pagesByKey)
            {
                #region If Page Found
                if (_pagesByKey.ContainsKey(pageKey))
                {
                    var type = _pagesByKey[pageKey];
                    ConstructorInfo constructor;
                    object[] parameters;

                    #region Check if No Parameter
                    if (parameter == null)
                    {
                        constructor = type.GetTypeInfo()
                            .DeclaredConstructors
                            .FirstOrDefault(c => !c.GetParameters().Any());

                        parameters = new object[]
                        {
                        };
                    }
                    #endregion
                    #region Has Parameter
                    else
                    {
                        constructor = type.GetTypeInfo()
                            .DeclaredConstructors
                            .FirstOrDefault(
                                c =>
                                {
                                    var p = c.GetParameters();
                                    // The type must match exactly: a constructor that takes a base
                                    // class or an interface of the argument is not chosen.
                                    return p.Count() == 1
                                           && p[0].ParameterType == parameter.GetType();
                                });

                        parameters = new[]
                        {
                            parameter
                        };
                    }
                    #endregion

                    #region If No Constructor
                    // Reached when the page type lacks a constructor of the required shape, for
                    // example when a string is passed to a page that has only a parameterless
                    // constructor.
                    if (constructor == null)
                    {
                        throw new InvalidOperationException(
                            "No suitable constructor found for page " + pageKey);
                    }
                    #endregion

                    var page = constructor.Invoke(parameters) as Page;
                    _navigation.PushAsync(page);
                }
                #endregion
                #region If Page Not Found
                else
                {
                    throw new ArgumentException(
                        $"No such page: {pageKey}. Did you forget to call NavigationService.Configure?",
                        nameof(pageKey));
                }
                #endregion
            }
        }

        public void Configure(AppPages pageKey, Type pageType)
        {
            lock (_pagesByKey)
            {
                // Configuring a key again replaces its page type rather than failing.
                if (_pagesByKey.ContainsKey(pageKey))
                {
                    _pagesByKey[pageKey] = pageType;
                }
                else
                {
                    _pagesByKey.Add(pageKey, pageType);
                }
            }
        }

        public void Initialize(NavigationPage navigation)
        {
            _navigation = navigation;
        }
    }
}
