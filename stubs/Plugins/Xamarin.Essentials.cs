// Stand-in for Xamarin.Essentials: the real package is served, but off a phone its Preferences
// and Connectivity throw. Preferences are kept in preferences.json in the app's data folder, so a
// restart keeps them; the network counts as up unless MIMENIX_OFFLINE is "1"; AppInfo.Version is
// the MIMENIX assembly's version as the phone reports its versionName (major.minor).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        public static string Get(string key, string defaultValue) => Read(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue);

        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value);
        public static void Set(string key, int value) => Write(key, value);

        // Computed on every call: the data folder can change between runs (XDG_DATA_HOME). Create:
        // off a phone the folder may not exist yet, and GetFolderPath then returns "".
        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "preferences.json");

        static JObject Load() =>
            File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        // The app reads and writes preferences from several threads, as the phone's store allows.
        static readonly object Gate = new object();

        static T Read<T>(string key, T defaultValue)
        {
            JToken value;
            lock (Gate) value = Load()[key];
            return value == null ? defaultValue : value.ToObject<T>();
        }

        static void Write(string key, JToken value)
        {
            lock (Gate)
            {
                JObject all = Load();
                all[key] = value;
                File.WriteAllText(FilePath, all.ToString());
            }
        }
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess =>
            Environment.GetEnvironmentVariable("MIMENIX_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet;

        // The setting is read on each call and nothing watches it, so this is never raised.
#pragma warning disable CS0067
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
#pragma warning restore CS0067
    }

    public static class AppInfo
    {
        public static Version Version
        {
            get
            {
                Version version = AppDomain.CurrentDomain.GetAssemblies()
                    .First(a => a.GetName().Name == "MIMENIX").GetName().Version;
                return new Version(version.Major, version.Minor);
            }
        }
    }

    public readonly struct DevicePlatform
    {
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }
}
