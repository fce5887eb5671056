using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using PRIRIREX.Remote.Components;
using PRIRIREX.Remote.Infrastructure.Services;
using Xamarin.Forms;
using Xunit;

// The app keeps static state (SimpleIoc, MessagingCenter, the shared connection), so tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIRIREX.Remote.Tests
{
    /// <summary>
    /// Starts App as the head does, with the stand-in key in range, and finds the views a user
    /// would press or read.
    /// </summary>
    sealed class AppSession : IDisposable, INativeApplication
    {
        readonly TextWriter console = Console.Out;

        public App App { get; }
        public MainPage MainPage { get; }
        public Peripheral Key { get; } =
            new Peripheral("PRIRIREX_BT_Key", -60, BluetoothServiceBase.UuidSmcService, BluetoothServiceBase.UuidSmcData);

        /// <summary>
        /// What the dialog stand-in has written.
        /// </summary>
        public StringWriter Alerts { get; } = new StringWriter();

        [ModuleInitializer]
        internal static void KeepPreferencesInTemp()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "PRIRIREX.Remote.Tests"));
            Forms.Init();
        }

        public AppSession(BluetoothState state = BluetoothState.On)
        {
            // NavigationSupressor drops the same navigation within a second of the last session's.
            Thread.Sleep(1100);
            SimpleIoc.Default.Reset();
            Messenger.Reset();
            CrossBluetoothLE.Current = new BluetoothLE { State = state };
            Key.PutInRange();
            new PreferencesService().LastUsedCodes = new List<string>();
            Console.SetOut(Alerts);

            App = new App();
            Forms.LoadApplication(App);
            MessagingCenter.Send<INativeApplication>(this, "AppStarted");
            MainPage = (MainPage)App.MainPage;
        }

        public void Send(string message) => MessagingCenter.Send<INativeApplication>(this, message);

        public Label ConnectionStatus =>
            Find<Header>().Children.OfType<Label>().Single();

        /// <summary>
        /// The yellow Bluetooth banner under the header.
        /// </summary>
        public StackLayout Banner => ((Grid)MainPage.Content).Children.OfType<StackLayout>().Single();

        public View CurrentView => MainPage.ContentLayout.Children.Last();

        public IEnumerable<View> FooterViews =>
            ((Grid)Find<Footer>().Content).Children;

        public static void Tap(View view)
        {
            var tap = (TapGestureRecognizer)view.GestureRecognizers.Single();
            tap.Command.Execute(tap.CommandParameter);
        }

        public static void Press(Button button) => button.Command.Execute(button.CommandParameter);

        /// <summary>
        /// Makes a carousel or collection item view from the ItemTemplate, as the phone's renderer does.
        /// </summary>
        public static T MakeItem<T>(ItemsView itemsView) where T : View
        {
            foreach (var item in itemsView.ItemsSource)
            {
                var template = itemsView.ItemTemplate is DataTemplateSelector selector
                    ? selector.SelectTemplate(item, itemsView)
                    : itemsView.ItemTemplate;
                var view = (View)template.CreateContent();
                view.BindingContext = item;
                if (view is T found) return found;
            }
            return null;
        }

        /// <summary>
        /// Presses each key on the dial pad and waits until the key has received it.
        /// </summary>
        public void Dial(DialPad dialPad, params string[] keys)
        {
            foreach (var key in keys)
            {
                var written = Key.Written.Count;
                Press(dialPad.Descendants().OfType<Button>().Single(button => button.Text == key));
                WaitUntil(() => Key.Written.Count > written);
            }
        }

        public static string[] Lines(View display) =>
            display.Descendants().OfType<Label>().Select(label => label.Text).ToArray();

        public T Find<T>() where T : Element => MainPage.Descendants().OfType<T>().First();

        public DialPad DialPad => MakeItem<DialPad>(CurrentView.Descendants().OfType<CarouselView>().Single());

        public void WaitForLink() => WaitUntil(() => Key.Notifying);

        public static void WaitUntil(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out");
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<INativeApplication>(MainPage, "AppResume");
            MessagingCenter.Unsubscribe<INativeApplication>(MainPage.BindingContext, "AppPaused");
            MessagingCenter.Unsubscribe<INativeApplication>(MainPage.BindingContext, "AppStarted");
            Key.TakeOutOfRange();
            Console.SetOut(console);
        }
    }
}
