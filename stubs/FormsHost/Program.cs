// Headless stand-in of the phone platform: the program's start, in place of the Android head's
// MainActivity (Xamarin.Android with its renderers cannot run here).
using System;

namespace FormsHost
{
    public static class Program
    {
        public static int Main()
        {
            string api = Environment.GetEnvironmentVariable("MIMENIX_API");
            Platform.PointAt(string.IsNullOrWhiteSpace(api) ? "http://127.0.0.1:5080/" : api);
            MIMENIX.App app = Platform.Start();
            Console.WriteLine("Shown: " + Platform.ShownPage(app)?.GetType().Name);
            return 0;
        }
    }
}
