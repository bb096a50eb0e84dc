// Stand-in for Plugin.FirebasePushNotification (not served by any registry here): there is no
// Firebase service off a phone, so each OnTokenRefresh handler is issued a new random device
// token as soon as it subscribes, as the service does when the app registers.
using System;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);

    public interface IFirebasePushNotification
    {
        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationManager();
    }

    class FirebasePushNotificationManager : IFirebasePushNotification
    {
        // Nothing refreshes a token later, so a handler is only called when it subscribes.
        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh
        {
            add { value(this, new FirebasePushNotificationTokenEventArgs(Guid.NewGuid().ToString("N"))); }
            remove { }
        }
    }
}
