using System;
using MIMENIX.ModelClass;
using Xamarin.Essentials;

namespace MIMENIX.utils
{
    /// <summary>
    /// Records one screen-time row per screen visit: opened on appearing with equal start and end
    /// times, and given its end time when the screen disappears. Rows whose times are still equal
    /// were never closed and are not uploaded.
    /// </summary>
    public static class UserEngagement
    {
        public static async void saveUserEngagement(string screenName)
        {
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            await App.Database.SaveItemAsyncUserEngament(new UserEnagmentTimeTable
            {
                UserID = Preferences.Get("UserID", 0).ToString(),
                UserName = Preferences.Get("UserName", ""),
                ApplicationType = DevicePlatform.Android.ToString(),
                AppID = AppInfo.Version.ToString(),
                ScreenName = screenName,
                StartDateTime = now,
                EndDateTime = now
            });
        }

        public static async void updateUserEngagement(string screenName)
        {
            var visits = await App.Database.getAllUserScreenEngagement(screenName);
            if (visits.Count > 0)
            {
                App.Database.updateUserEngagement(visits[visits.Count - 1]);
            }
        }
    }
}
