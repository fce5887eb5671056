/*
 * Drives whole user journeys through AppSession, which boots App as the platform head does and
 * puts the key in range at -60 dB. The tests cover the start-up connection, the Bluetooth-off
 * banner, pause and resume, losing the key and reconnecting to another, and keeping recent codes
 * across a restart. Each test owns one session inside a using block, because Dispose unsubscribes
 * the main page's messaging handlers, takes the key out of range and restores the console. Without
 * that, the old page would stay subscribed when the next session sends its messages.
 */
using System.Collections.Generic;
using System.Linq;
using Plugin.BLE;
using PRIRIREX.Remote.Enums;
using PRIRIREX.Remote.Infrastructure.Services;
using PRIRIREX.Remote.ViewModels;
using Plugin.BLE.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace PRIRIREX.Remote.Tests
{
    /// <summary>
    /// One test a job, driven through App as the head starts it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartShowsDialPageAndConnectsToTheKey()
        {
            using (var session = new AppSession())
            {
                Assert.IsType<DialPage>(session.CurrentView);
                // Connecting is asynchronous, so the label is polled for up to ten seconds; the
                // -60 in the text is the signal strength the session's key was created with.
                AppSession.WaitUntil(() => session.ConnectionStatus.Text == "Connected -60dB");
                Assert.Equal(DeviceState.Connected, session.Key.State);
                Assert.False(session.Banner.IsVisible);
            }
        }

        [Fact]
        public void BannerSaysBluetoothIsOffAndNoScanStarts()
        {
            using (var session = new AppSession(BluetoothState.Off))
            {
                Assert.Equal(BluetoothStatus.NotEnabled, ((MainViewModel)session.MainPage.BindingContext).AdapterStatus);
                Assert.True(session.Banner.IsVisible);
                Assert.Equal("Bluetooth is turned off.", ((Label)session.Banner.Children.Single()).Text);
                // With the adapter off, the status label is left unset, so it stays null instead
                // of showing a search status.
                Assert.Null(session.ConnectionStatus.Text);
                Assert.Equal(DeviceState.Disconnected, session.Key.State);
            }
        }

        [Fact]
        public void PauseClosesTheLinkAndResumeConnectsAgain()
        {
            using (var session = new AppSession())
            {
                session.WaitForLink();
                session.Send("AppPaused");
                Assert.Equal(DeviceState.Disconnected, session.Key.State);

                var statuses = new List<string>();
                // PropertyChanged fires for any label property, so the same text can be recorded
                // more than once; Distinct below collapses the repeats and keeps first-seen order.
                session.ConnectionStatus.PropertyChanged += (sender, e) => statuses.Add(session.ConnectionStatus.Text);
                session.Send("AppResume");
                AppSession.WaitUntil(() => statuses.Contains("Connected -60dB"));
                Assert.Equal(new[] { "Searching...", "Connected...", "Connected -60dB" }, statuses.Distinct());
            }
        }

        [Fact]
        public void LinkLostShowsReconnectingAndClearsTheDisplay()
        {
            using (var session = new AppSession())
            {
                session.WaitForLink();
                var dialPad = session.DialPad;
                // Notify sends two lines separated by a carriage return, and the part after it,
                // "top", is expected on the top display.
                session.Key.Notify("bottom\rtop");
                Assert.Equal("top", dialPad.TopDisplayText);

                var statuses = new List<string>();
                session.ConnectionStatus.PropertyChanged += (sender, e) => statuses.Add(session.ConnectionStatus.Text);
                // A second key at -70 dB is put in range before the first leaves, so the reconnect
                // has something to find and its status text can be told apart by its signal
                // strength.
                var spare = new Peripheral("PRIRIREX_BT_Key 2", -70, BluetoothServiceBase.UuidSmcService, BluetoothServiceBase.UuidSmcData);
                spare.PutInRange();
                session.Key.TakeOutOfRange();

                // These are checked without waiting, so the disconnect status and the cleared
                // displays must already be set when TakeOutOfRange returns.
                Assert.Equal("Disconnected. Reconnecting...", statuses.First());
                Assert.True(string.IsNullOrWhiteSpace(dialPad.TopDisplayText));
                Assert.True(string.IsNullOrWhiteSpace(dialPad.BottomDisplayText));
                AppSession.WaitUntil(() => statuses.Contains("Connected -70dB"));
                Assert.Equal(new[] { "Disconnected. Reconnecting...", "Searching...", "Connected...", "Connected -70dB" }, statuses.Distinct());

                // Turning Bluetooth off drops the link, and the scan that follows cannot start.
                CrossBluetoothLE.Current.State = BluetoothState.Off;
                // Waiting on the last status, rather than on Contains, shows that the session ends
                // in "Searching..." instead of only passing through it.
                spare.TakeOutOfRange();
                AppSession.WaitUntil(() => statuses.Last() == "Searching...");
            }
        }

        [Fact]
        public void RecentCodesOutlastARestart()
        {
            using (var session = new AppSession())
            {
                var history = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<ICodeHistoryService>();
                history.SaveUsedCode("*21#");
                history.SaveUsedCode("*12#");
            }

            // Built after the session is disposed, with fresh services, so the codes can only come
            // from stored preferences; newest first is why "*12#" comes before "*21#".
            var afterRestart = new CodeHistoryService(new PreferencesService(), new RemoteService());
            Assert.Equal(new[] { "*12#", "*21#" }, afterRestart.LastUsedCodes().Select(code => code.Code));
        }
    }
}
