/*
 * Checks the rules the screen jobs depend on, mostly without starting the app: grouping and
 * filtering codes, the bounded recent-codes history, refusing a wrong advanced-mode entry, the
 * one-second navigation suppressor, back-stack handling, and the shortened full description. Only
 * the back-stack test needs an AppSession; the others build their services or models directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Ioc;
using PRIRIREX.Remote.Components;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Extensions;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.Models;
using PRIRIREX.Remote.Navigation;
using PRIRIREX.Remote.ViewModels;
using Xunit;

namespace PRIRIREX.Remote.Tests
{
    /// <summary>
    /// The rules the screen jobs rest on.
    /// </summary>
    public class ScreenRuleTests
    {
        [Fact]
        public void CodesGroupByTypeInFirstOrderAndFilterByDescription()
        {
            var groups = new[]
            {
                new RemoteCode { Type = "B", Code = "*1#", Description = "Set Clock" },
                new RemoteCode { Type = "A", Code = "*2#", Description = "Test Buzzer" },
                new RemoteCode { Type = "B", Code = "*3#", Description = "Set Date" },
            }.ToViewModels();

            // Groups follow the order in which each type first appears, not alphabetical order,
            // and codes inside a group keep their input order.
            Assert.Equal(new[] { "B", "A" }, groups.Select(group => group.Title));
            Assert.Equal(new[] { "*1#", "*3#" }, groups[0].Select(code => code.Code));
            // Filtering ignores case and drops groups that are left empty; a null filter returns
            // all three codes.
            Assert.Equal(new[] { "*3#" }, groups.Filter("dATE").SelectMany(group => group).Select(code => code.Code));
            Assert.Equal("B", groups.Filter("date").Single().Title);
            Assert.Equal(3, groups.Filter(null).Sum(group => group.Count));
        }

        [Fact]
        public void HistoryKeepsSixKnownCodesNewestFirst()
        {
            var preferences = new PreferencesService { LastUsedCodes = new List<string>() };
            var history = new CodeHistoryService(preferences, new RemoteService());

            // Worked through: the second "*15#" moves to the front instead of being added twice,
            // "*99#" never appears in the result, and the resulting newest-first list *15, *41,
            // *40, *30, *22, *21, *12 is cut to six, which drops "*12#".
            foreach (var code in new[] { "*12#", "*15#", "*21#", "*22#", "*30#", "*40#", "*41#", "*99#", "*15#" })
            {
                history.SaveUsedCode(code);
            }

            Assert.Equal(new[] { "*15#", "*41#", "*40#", "*30#", "*22#", "*21#" },
                history.LastUsedCodes().Select(code => code.Code));
        }

        [Fact]
        public void WrongEntryKeepsAdvancedModeDisabledWithoutAChange()
        {
            var service = new AdvancedModeService(new PreferencesService());
            var changes = 0;
            service.StatusChanged += (sender, e) => changes++;

            Assert.False(service.SubmitUserEntry(12345));

            Assert.Equal(AdvancedModeStatus.Disabled, service.Status);
            // A refused entry leaves the status unchanged, and no StatusChanged event is raised.
            Assert.Equal(0, changes);
        }

        [Fact]
        public void SameNavigationIsDroppedWithinOneSecond()
        {
            // The first call for a key and target pair is allowed. The same pair at once is
            // refused, a different target is allowed, and after 1.1 seconds the first pair is
            // allowed again.
            Assert.True(NavigationSupressor.CanNavigate("Rule", "A"));
            Assert.False(NavigationSupressor.CanNavigate("Rule", "A"));
            Assert.True(NavigationSupressor.CanNavigate("Rule", "B"));

            Thread.Sleep(1100);
            Assert.True(NavigationSupressor.CanNavigate("Rule", "A"));
        }

        [Fact]
        public void GoBackWithoutHistoryStaysAndDialButtonEmptiesHistory()
        {
            using (var session = new AppSession())
            {
                var navigator = SimpleIoc.Default.GetInstance<INavigator>();
                var dialPage = navigator.CurrentPage;

                // With only the start page in history, GoBack leaves the current page where it is.
                navigator.GoBack();
                Assert.Same(dialPage, navigator.CurrentPage);

                AppSession.Tap(session.FooterViews.OfType<FooterButton>().Single(button => button.Icon == "search.svg"));
                Assert.True(navigator.CanGoBack);
                // Without this pause, the dial-button navigation would be dropped as a repeat of
                // the start's own navigation to the dial page.
                Thread.Sleep(1100); // the start's own NavigateTo DialPage was within the second
                // The dial button empties the history instead of pushing a page, so only the dial
                // page remains in the content layout.
                AppSession.Tap(session.FooterViews.OfType<FooterButton>().Single(button => button.Icon == "dialpad.svg"));
                Assert.False(navigator.CanGoBack);
                Assert.Equal(new[] { session.CurrentView }, session.MainPage.ContentLayout.Children);
                Assert.IsType<DialPage>(session.CurrentView);
            }
        }

        [Fact]
        public void FullDescriptionCutsTheDescriptionAtTwentyCharacters()
        {
            // A description longer than twenty characters is cut to twenty, so "Test All Display
            // Segments" becomes "Test All Display Seg", then a newline, a space and the code; with
            // no description the result is null.
            Assert.Equal("Test All Display Seg\n *41#",
                new RemoteCodeViewModel { Code = "*41#", Description = "Test All Display Segments" }.FullDescription);
            Assert.Equal("Set Clock\n *21#", new RemoteCodeViewModel { Code = "*21#", Description = "Set Clock" }.FullDescription);
            Assert.Null(new RemoteCodeViewModel { Code = "*21#" }.FullDescription);
        }
    }
}
