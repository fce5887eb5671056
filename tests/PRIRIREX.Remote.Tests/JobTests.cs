using System.Linq;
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
                AppSession.WaitUntil(() => session.ConnectionStatus.Text == "Connected -60dB");
                Assert.Equal(DeviceState.Connected, session.Key.State);
                Assert.False(session.Banner.IsVisible);
            }
        }
    }
}
