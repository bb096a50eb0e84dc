/*
 * Sets up the application with a lazily created shared database, a start page chosen from a stored
 * login flag, and a push token listener that saves each refreshed token to preferences. On resume
 * it runs a connection check.
 */
using Acr.UserDialogs;
using Plugin.FirebasePushNotification;
using MIMENIX.Services;
using MIMENIX.Views;
using MIMENIX.Class;
using MIMENIX.Database;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX
{
    public partial class App : Application
    {
        public static FenrarioDatabase database;
        public static FenrarioDatabase Database
        {
            get
            {
                // Built on first access, with Contacts.db3 in the local application data folder,
                // and reused afterwards.
                if (database == null)
                {
                    database = new FenrarioDatabase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Contacts.db3"));
                }
                return database;
            }
        }

        public App()
        {
            InitializeComponent();
            DependencyService.Register<MockDataStore>();

            // The loading dialog is disposed when this block ends, so it shows only while MainPage
            // is chosen.
            using (UserDialogs.Instance.Loading("Loading"))
            {
                // A missing "UserLogin" key reads as false, so a first launch opens the login
                // page.
                if (Xamarin.Essentials.Preferences.Get("UserLogin", false))
                {
                    MainPage = new AppShell();
                }
                else
                {
                    MainPage = new MIMENIX.Views.LoginPage();
                }

            }
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
        }

        private void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            var token = e.Token;
            // Overwrites any earlier value, so "FirebaseToken" holds only the latest token.
            Preferences.Set("FirebaseToken", token);

        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // A fresh ConnectionClass runs the check each time the app resumes.
            ConnectionClass connection = new ConnectionClass();
            connection.CheckConnection();
        }
    }
}
