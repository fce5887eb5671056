// The example head: starts the app on the stand-ins in stubs/ as the Android head would, with one
// stand-in key in range, and prints the header's connection status as it changes. Each Enter
// pauses or resumes the app in turn; the end of input ends it.
using System;
using System.Linq;
using Plugin.BLE;
using PRIRIREX.Remote;
using PRIRIREX.Remote.Components;
using PRIRIREX.Remote.Infrastructure.Services;
using Xamarin.Forms;

Forms.Init();
new Peripheral("PRIRIREX_BT_Key", -60, BluetoothServiceBase.UuidSmcService, BluetoothServiceBase.UuidSmcData).PutInRange();

var head = new Head();
var app = new App();
app.PropertyChanged += (sender, e) =>
{
    if (e.PropertyName == nameof(Application.MainPage))
    {
        PrintConnectionStatus((MainPage)app.MainPage);
    }
};
Forms.LoadApplication(app);
MessagingCenter.Send<INativeApplication>(head, "AppStarted");

var paused = false;
while (Console.ReadLine() != null)
{
    paused = !paused;
    if (paused)
    {
        MessagingCenter.Send<INativeApplication>(head, "AppPaused");
        app.SendSleep();
        Console.WriteLine("Paused");
    }
    else
    {
        app.SendResume();
        MessagingCenter.Send<INativeApplication>(head, "AppResume");
        Console.WriteLine("Resumed");
    }
}

static void PrintConnectionStatus(MainPage page)
{
    var status = ((Grid)page.Content).Children.OfType<Header>().Single().Children.OfType<Label>().Single();
    status.PropertyChanged += (sender, e) =>
    {
        if (e.PropertyName == nameof(Label.Text))
        {
            Console.WriteLine(status.Text);
        }
    };
}

class Head : INativeApplication
{
}
