/*
 * Code-behind for the login screen. It binds a LogInViewModel and, on login, checks connectivity
 * and asks the view model to authenticate. On success it sets a master-sync preference, downloads
 * master data and replaces the main page with the app shell. It also toggles password masking and
 * records login-screen engagement as the page appears and disappears.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using MIMENIX.Class;
using MIMENIX.utils;
using MIMENIX.ViewModel;
using MIMENIX.ViewModels;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        LogInViewModel _vm;
        public LoginPage()
        {
            InitializeComponent();
            // The same instance is kept in _vm so UserDetails can call it directly.
            BindingContext = _vm = new LogInViewModel();

        }
        async void LoginClicked(object sender, EventArgs e)
        {
            UserDetails();
        }

        private void ShowPasswordClicked(object sender, EventArgs e)
        {
            // Each toggle keeps exactly one of the two buttons visible, matching the masking
            // state.
            Password.IsPassword = false;
            ShowPassword.IsVisible = false;
            HidePassword.IsVisible = true;
        }

        private void HidePasswordClicked(object sender, EventArgs e)
        {
            Password.IsPassword = true;
            ShowPassword.IsVisible = true;
            HidePassword.IsVisible = false;
        }
        public async Task UserDetails()
        {
            if (new ConnectionClass().CheckConnection())
            {
                if (await _vm.LoginClickedAsync())
                {
                    // The shell replaces MainPage only after the master data download has
                    // completed.
                    Preferences.Set("Master_Sync", true);

                    PermitTypePageViewModel permitTypePageViewModel = new PermitTypePageViewModel();
                    await permitTypePageViewModel.DownloadMasterData();

                    Application.Current.MainPage = new AppShell();
                }
            }
            else
            {
                // Without a connection, no login is attempted; only an alert is shown.
                new ConnectionClass().ConnectionAlert();
            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the default behaviour runs.
            return false;
        }
        public async void UploadUserEngamentData()
        {
            var feedBacks = await App.Database.GetPeopleAsync();
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
            // The engagement record saved here is updated when the page disappears.
            utils.UserEngagement.saveUserEngagement(UserEngagementConstent.LOGIN);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            utils.UserEngagement.updateUserEngagement(UserEngagementConstent.LOGIN);
        }

      
    }
}
