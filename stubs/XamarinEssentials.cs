// Stand-in for Xamarin.Essentials, which is served but off the phone throws
// NotImplementedInReferenceAssemblyException: the members the app calls, working on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Kept in a small file in the user's local application data, so values outlast the process.
    /// </summary>
    public static class Preferences
    {
        static readonly object fileLock = new object();

        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "PRIRIREX.Remote", "preferences.json");

        public static bool Get(string key, bool defaultValue) =>
            Read().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public static string Get(string key, string defaultValue) =>
            Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, bool value) => Set(key, value.ToString());

        public static void Set(string key, string value)
        {
            lock (fileLock)
            {
                var values = Read();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
        }

        static Dictionary<string, string> Read()
        {
            lock (fileLock)
            {
                return File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, string>();
            }
        }
    }

    public static class MainThread
    {
        /// <summary>
        /// There is no UI thread here, so the function runs at once on the caller's thread.
        /// </summary>
        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => funcTask();
    }

    /// <summary>
    /// A torch stand-in: this machine has no torch, so switching it succeeds and lights nothing.
    /// </summary>
    public static class Flashlight
    {
        public static Task TurnOnAsync() => Task.CompletedTask;
        public static Task TurnOffAsync() => Task.CompletedTask;
    }

    public static class DeviceDisplay
    {
        public static bool KeepScreenOn { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }
}
