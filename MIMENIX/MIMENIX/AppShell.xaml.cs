/*
 * Wires up the app's flyout shell. The constructor fills the header and employee labels from
 * stored preferences, shows the version with an environment tag, registers two detail routes and
 * binds a login view model. It also hooks push-token refreshes and connectivity changes to a
 * status indicator. Menu handlers either set preference flags and return to the login route, or
 * download master data and replace the whole shell with a fresh instance. The connectivity handler
 * lives from construction until OnDisappearing, while the token handler is detached only on the
 * master-sync path.
 */
using System;
using MIMENIX.Services;
using MIMENIX.ViewModels;
using MIMENIX.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.FirebasePushNotification;
using MIMENIX.Class;
using BaseApi = MIMENIX.Services.BaseApi;
using MIMENIX.ViewModel;

namespace MIMENIX
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        /// <summary>
        /// Held so that token refreshes reach the same view model instance used as the binding
        /// context.
        /// </summary>
        LogInViewModel _vm;
        public AppShell()
        {
            InitializeComponent();

            if (Preferences.Get("UserName", "") != null) {
                header.Text = Xamarin.Essentials.Preferences.Get("UserName", "");
            }

            if (Preferences.Get("DomainId", "") != null)
            { 
                empCode.Text = Preferences.Get("DomainId", "");
            }

            // An ENV value of 1 is labelled PROD, and any other value is labelled UAT.
            if (BaseApi.GetBaseApi.ENV == 1)
            {
                VersionText.Text = $"Version : PROD - {AppInfo.Version.ToString()}";
            }
            else
            {
                VersionText.Text = $"Version : UAT - {AppInfo.Version.ToString()}";
            }


            Routing.RegisterRoute(nameof(ItemDetailPage), typeof(ItemDetailPage));
            Routing.RegisterRoute(nameof(NewItemPage), typeof(NewItemPage));

            BindingContext = _vm = new LogInViewModel();

            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            // Sets the initial status from a one-off check, because the connectivity event only
            // reports later changes.
            if (new ConnectionClass().CheckConnection())
            {
                statusIndicator.SetStatus(true);
            }
            else
            {
                statusIndicator.SetStatus(false);
            }

            Connectivity.ConnectivityChanged += OnConnectivityChanged;
        }

        void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Read before switching threads, and the indicator is then updated on the main thread
            // because the event can arrive on another thread.
            var ConnectivityCurrent = e.NetworkAccess;
            Device.BeginInvokeOnMainThread(() => {
                if (ConnectivityCurrent == NetworkAccess.Internet)
                {
                    statusIndicator.SetStatus(true);
                }
                else
                {
                    statusIndicator.SetStatus(false);
                }

            });
        }

        void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            string token = e.Token;
            // Stored before the view model is asked to send the token.
            Preferences.Set("FirebaseToken", token);

            _vm.SendFirebaseToken();
        }

        async void OnMenuItemClicked(object sender, EventArgs e)
        {
            // Both flags are written before navigating, so they are already stored when the login
            // route is shown.
            Preferences.Set("Master_Sync", true);
            Preferences.Set("UserLogin", false);
            await Shell.Current.GoToAsync("//LoginPage");
        }

        async void OnMasterSyncClicked(object sender, EventArgs e)
        {
            Preferences.Set("Master_Sync", true);

            await new PermitTypePageViewModel().DownloadMasterData();

            // Replace the shell only after the download has finished, so the rebuilt flyout header
            // and footer show the newly stored data. The new shell takes over the token refresh.
            CrossFirebasePushNotification.Current.OnTokenRefresh -= Current_OnTokenRefresh;
            Xamarin.Forms.Application.Current.MainPage = new AppShell();
        }

        async void OnHistoryClicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("//LoginPage");
        }
        async void OnWebLinkClicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(BaseApi.GetBaseApi.baseURIWeb));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Only the connectivity handler is detached here, and the token refresh handler stays
            // attached.
            Connectivity.ConnectivityChanged -= OnConnectivityChanged;
        }
    }


}
