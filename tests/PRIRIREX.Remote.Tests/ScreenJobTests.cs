/*
 * Exercises each screen through the control a user would press: dial pad keys, device replies on
 * both display views, the search page with its filter and recent list, the advanced-mode entry,
 * and the torch button. Views inside carousels and collection views are made with
 * AppSession.MakeItem, which builds each item from the item template and returns the first one of
 * the wanted type. Most tests first wait for the link so the key is notifying and writes reach it.
 * The advanced-mode and torch tests skip that wait because they send nothing to the key.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Ioc;
using PRIRIREX.Remote.Components;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace PRIRIREX.Remote.Tests
{
    /// <summary>
    /// The screen jobs, each from its control on the screen.
    /// </summary>
    public class ScreenJobTests
    {
        [Fact]
        public void DialPadSendsEachKeyAndRecordsAFinishedCode()
        {
            using (var session = new AppSession())
            {
                session.WaitForLink();
                var dialPad = session.DialPad;

                session.Dial(dialPad, "*", "1", "2", "#");

                // "#" goes out as a carriage return rather than as the character, while the
                // display and the history still show the code with "#".
                Assert.Equal(new[] { "*", "1", "2", "\r" }, session.Key.Written);
                // Index 1 is the second label in tree order, where the finished code is expected;
                // the newest history entry is the same code.
                Assert.Equal("*12#", AppSession.Lines(dialPad)[1]);
                Assert.Equal("*12#", SimpleIoc.Default.GetInstance<ICodeHistoryService>().LastUsedCodes().First().Code);
            }
        }

        [Fact]
        public void DoubleStarWithoutAdvancedModeAlertsAndSendsEnter()
        {
            using (var session = new AppSession())
            {
                session.WaitForLink();

                // A second "*" without engineering mode is not forwarded. The alert text is read
                // from the console writer the session swaps in, and Enter is sent instead, so only
                // "*" and "\r" are written.
                session.Dial(session.DialPad, "*", "*");

                Assert.Contains("Error Engineering Mode required for Double ** Functions.", session.Alerts.ToString());
                Assert.Equal(new[] { "*", "\r" }, session.Key.Written);

                // Dialling a normal code afterwards shows that the refused double star leaves
                // nothing that blocks the next code.
                session.Dial(session.DialPad, "*", "1", "2", "#");
                Assert.Equal("*12#", AppSession.Lines(session.DialPad)[1]);
                Assert.Equal("*12#", SimpleIoc.Default.GetInstance<ICodeHistoryService>().LastUsedCodes().First().Code);
            }
        }

        [Fact]
        public void DeviceAnswersShowOnBothDisplays()
        {
            using (var session = new AppSession())
            {
                session.WaitForLink();
                var carousel = session.CurrentView.Descendants().OfType<CarouselView>().Single();
                var dialPad = AppSession.MakeItem<DialPad>(carousel);
                var expandedDisplay = AppSession.MakeItem<ExpandedDisplay>(carousel);

                session.Key.Notify("A\rB");
                // Lines come back newest first, so the reply "A\rB" shows "B" above "A" on both
                // views.
                Assert.Equal(new[] { "B", "A" }, AppSession.Lines(dialPad));
                Assert.Equal(new[] { "B", "A" }, AppSession.Lines(expandedDisplay));

                session.Key.Notify("plain");
                // A reply with no carriage return replaces only the top line, and "A" stays as the
                // second line.
                Assert.Equal(new[] { "plain", "A" }, AppSession.Lines(expandedDisplay));
            }
        }

        [Fact]
        public void SearchFiltersAndChoosingACodeSendsItAndGoesBack()
        {
            using (var session = new AppSession())
            {
                session.WaitForLink();
                AppSession.Tap(session.FooterViews.OfType<FooterButton>().Single(button => button.Icon == "search.svg"));
                var searchPage = Assert.IsType<SearchPage>(session.CurrentView);
                var codeList = searchPage.Descendants().OfType<CustomListView>().Single();
                // Re-read on each call, so every assertion sees the list as it is after the latest
                // filter change.
                IEnumerable<RemoteCodeListViewModel> Groups() => (IEnumerable<RemoteCodeListViewModel>)codeList.ItemsSource;
                Assert.Equal(new[] { "Display", "Setup", "Test" }, Groups().Select(group => group.Title));

                var search = searchPage.Descendants().OfType<Entry>().Single();
                // "BATTERY" matches a description in a different case and leaves one group holding
                // one code, "*15#".
                search.Text = "BATTERY";
                Assert.Equal("*15#", Groups().Single().Single().Code);
                // The page's only button clears the search text, and all three groups come back.
                AppSession.Press(searchPage.Descendants().OfType<Button>().Single());
                Assert.Equal("", search.Text);
                Assert.Equal(3, Groups().Count());

                // Builds a list cell as the list would and binds it to the last code of the first
                // group, which the writes checked below show is "*15#".
                var cell = (ViewCell)codeList.ItemTemplate.CreateContent();
                cell.BindingContext = Groups().First().Last();
                AppSession.Tap(cell.View);

                // Choosing a code sends its four characters, with "#" again as "\r", then goes
                // back to the dial page, which shows the sent code.
                AppSession.WaitUntil(() => session.Key.Written.Count == 4);
                Assert.Equal(new[] { "*", "1", "5", "\r" }, session.Key.Written);
                Assert.IsType<DialPage>(session.CurrentView);
                Assert.Equal("*15#", AppSession.Lines(session.DialPad)[1]);

                // The search page object is still held after going back, so its recent list can be
                // read; it is polled because its visibility changes after the send rather than
                // together with it.
                var recentlyUsed = searchPage.Descendants().OfType<CollectionView>().Single();
                AppSession.WaitUntil(() => recentlyUsed.IsVisible);
                var recentButton = (Button)AppSession.MakeItem<ContentView>(recentlyUsed).Content;
                // The recent button shows the code's full description: the description, a newline,
                // a space and the code.
                Assert.Equal("Show Battery Level\n *15#", recentButton.Text);
                AppSession.Press(recentButton);
                // Pressing the recent code sends the same four characters again, which brings the
                // count to eight.
                AppSession.WaitUntil(() => session.Key.Written.Count == 8);
            }
        }

        [Fact]
        public void AdvancedModeRefusesAWrongOrMalformedCodeAndCancelGoesBack()
        {
            using (var session = new AppSession())
            {
                AppSession.Tap(session.FooterViews.OfType<AdvancedModeButton>().Single());
                var settingsPage = Assert.IsType<SettingsPage>(session.CurrentView);
                // The challenge is read from the service, so the test depends only on the page
                // showing it, not on its value.
                var challenge = SimpleIoc.Default.GetInstance<IAdvancedModeService>().GetNumberToDisplay().ToString();
                Assert.Contains(challenge, AppSession.Lines(settingsPage));
                var entry = settingsPage.Descendants().OfType<EnhancedEntry>().Single();
                var buttons = settingsPage.Descendants().OfType<Button>().ToList();

                // "12345" is a number that the submission rejects, as the rule test also shows, so
                // the reply is the disabled message and the entry is cleared.
                entry.Text = "12345";
                AppSession.Press(buttons.Single(button => button.Text == "Submit"));
                Assert.Contains("Engineering Mode: Is now DISABLED.", session.Alerts.ToString());
                Assert.Equal("", entry.Text);

                // Text that is not a number gives the format error instead, and the mode stays
                // disabled.
                entry.Text = "twelve";
                AppSession.Press(buttons.Single(button => button.Text == "Submit"));
                Assert.Contains("Error: Submitted code is in an incorrect format.", session.Alerts.ToString());
                Assert.Equal(AdvancedModeStatus.Disabled, SimpleIoc.Default.GetInstance<IAdvancedModeService>().Status);

                AppSession.Press(buttons.Single(button => button.Text == "Cancel"));
                Assert.IsType<DialPage>(session.CurrentView);
            }
        }

        [Fact]
        public void TorchButtonSwitchesTheFlashlightAndItsIcon()
        {
            using (var session = new AppSession())
            {
                // The torch is the last footer button; each tap flips the view model's flag, and
                // the icon follows that flag.
                var torch = session.FooterViews.OfType<FooterButton>().Last();
                var mainViewModel = (MainViewModel)session.MainPage.BindingContext;

                AppSession.Tap(torch);
                Assert.True(mainViewModel.IsFlashlightOn);
                Assert.Equal("flashlight_on.svg", torch.Icon);

                AppSession.Tap(torch);
                Assert.False(mainViewModel.IsFlashlightOn);
                Assert.Equal("flashlight_off.svg", torch.Icon);
            }
        }
    }
}
