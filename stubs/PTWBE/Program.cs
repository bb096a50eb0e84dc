// Stand-in of the permit back end (PTWBE), which cannot be had here: starts it on 127.0.0.1.
namespace PTWBE;

public static class Program
{
    public static void Main()
    {
        string port = Environment.GetEnvironmentVariable("PTWBE_PORT");
        if (string.IsNullOrWhiteSpace(port)) port = "5080";
        var app = Backend.Build("http://127.0.0.1:" + port);
        app.Start();
        Console.WriteLine("PTWBE listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
    }
}
