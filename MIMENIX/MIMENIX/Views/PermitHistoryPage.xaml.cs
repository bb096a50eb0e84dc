/*
 * Code-behind for a permit history page that binds to a PermitTypePageViewModel and reloads its
 * data through it. When the page appears it loads the full history, asks the view model to update
 * the app if a connection check passes, and saves a user-engagement record; on disappearing it
 * updates that same record. Tapping a list item opens a DomesticRequest page with a re-initiation
 * flag. Tapping one of three frames highlights it and reloads the list for one status.
 */
using System;
using MIMENIX.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermitHistoryPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and also set as the BindingContext, so every handler and
        /// the bound view share the same view model.
        /// </summary>
        PermitTypePageViewModel _vm;
        public PermitHistoryPage()
        {
            InitializeComponent();
            BindingContext = _vm = new PermitTypePageViewModel();
        }
        private void PermitLstView_ItemTsapped(object sender, ItemTappedEventArgs e)
        {
            bool isAbleToReInitiate = false;
            // The "UserID" preference falls back to 0 when it is not stored.
            int LogedInUser = Preferences.Get("UserID", 0);

            MIMENIX.ModelClass.PermitTypesTable Item = e.Item as MIMENIX.ModelClass.PermitTypesTable;
            // The flag becomes true only when the current user created the item and its status is
            // one of the three listed strings; in every other case it stays false.
            if (Item.CreatedBy == LogedInUser)
            {
                if (Item.Status.Equals("Permit Issued To Conduct TBT") || Item.Status.Equals("TBT Completed, Work Started") || Item.Status.Equals("Work Completed"))
                {
                    isAbleToReInitiate = true;
                }
            }
            Navigation.PushAsync(new DomesticRequest(Item, isAbleToReInitiate));
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The empty string requests the history load before the connection check runs.
            await _vm.GetPermitHistoryAsync("");
            base.OnAppearing();
            var networkConnection = new Class.ConnectionClass().CheckConnection();
            if (networkConnection == true)
            {
                _vm.UpdateApp();
            }
            // This call on appearing pairs with the updateUserEngagement call on disappearing, and
            // both use the PermitHistory constant.
            utils.UserEngagement.saveUserEngagement(utils.UserEngagementConstent.PermitHistory);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            utils.UserEngagement.updateUserEngagement(utils.UserEngagementConstent.PermitHistory);
        }

        private async void PermitIssuedFrameTapped(object sender, EventArgs e)
        {
            try
            {
                // The tapped frame turns light green and the other two turn light blue, marking
                // which status filter is active.
                PermitIssed.BackgroundColor = Color.LightGreen;
                PermitClosed.BackgroundColor = Color.LightBlue;
                PermitAwating.BackgroundColor = Color.LightBlue;
                await _vm.GetPermitTypeAsync("Permit Issued");
            }
            catch (Exception) { }
        }

        private async void PermitClosedFrameTapped(object sender, EventArgs e)
        {
            try
            {
                PermitIssed.BackgroundColor = Color.LightBlue;
                PermitClosed.BackgroundColor = Color.LightGreen;
                PermitAwating.BackgroundColor = Color.LightBlue;
                await _vm.GetPermitTypeAsync("Permit Closed");
            }
            catch (Exception) { }
        }
        private async void AwatingApprovalCommand(object sender, EventArgs e)
        {
            try
            {
                PermitIssed.BackgroundColor = Color.LightBlue;
                PermitClosed.BackgroundColor = Color.LightBlue;
                PermitAwating.BackgroundColor = Color.LightGreen;
                await _vm.GetPermitTypeAsync("Awaiting Approval to Conduct TBT");
            }
            catch (Exception) { }
        }
    }
}
