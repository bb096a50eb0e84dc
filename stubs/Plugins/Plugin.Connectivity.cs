// Stand-in for Xam.Plugin.Connectivity (not served by any registry here): the machine counts as
// online unless the environment variable MIMENIX_OFFLINE is "1" (read on each call).
using System;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected => Environment.GetEnvironmentVariable("MIMENIX_OFFLINE") != "1";
    }
}
