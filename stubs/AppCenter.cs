// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes
// (not served here): nothing is sent; what the app reports is written to Trace.
using System;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) =>
            Trace.WriteLine("AppCenter started: " + string.Join(", ", services.Select(service => service.Name)));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name) => Trace.WriteLine("Analytics: " + name);
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
