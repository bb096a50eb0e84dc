/*
 * Lists permits from a view model that loads them by status string, with three tappable frames
 * that switch that string and mark the chosen frame light green. Tapping a permit opens a
 * DomesticRequest page with a flag that is true only for the signed-in user's own permits in one
 * of three working statuses. Appearing reloads the list, runs the view model's update step when a
 * connection is found, and saves an engagement record that disappearing then updates.
 */
using MIMENIX.ViewModels;
using MIMENIX.ModelClass;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics.CodeAnalysis;
using MIMENIX.Class;
using MIMENIX.utils;

namespace MIMENIX.Views {
    public partial class PermitTypePage : ContentPage {
        /// <summary>
        /// The same instance is the BindingContext, so the handlers below refresh the list the page
        /// is bound to.
        /// </summary>
        PermitTypePageViewModel _vm;

        public PermitTypePage() {
            InitializeComponent();
            BindingContext = _vm = new PermitTypePageViewModel();
        }

        private void PermitLstView_ItemTsapped(object sender, ItemTappedEventArgs e) {

            bool SubmitBtn = false;

            // Falls back to 0 when no UserID preference is stored.
            int UserID = Preferences.Get("UserID", 0);
            PermitTypesTable permit = e.Item as PermitTypesTable;
            if (permit.CreatedBy == UserID) {

                // Matches are exact and case-sensitive; for example, this user's permit in "Work
                // Completed" gives true, while one in "Permit Closed" keeps false.
                if (permit.Status.Equals("Permit Issued To Conduct TBT")
                    ||
                    permit.Status.Equals("TBT Completed, Work Started")
                    ||
                    permit.Status.Equals("Work Completed")
                    ) {

                    SubmitBtn = true;
                }
            }

            Navigation.PushAsync(new DomesticRequest(permit, SubmitBtn));
        }

        protected async override void OnAppearing() {
            // Awaited first, so the connection check and update start only after the list load
            // ends.
            await _vm.GetPermitTypeAsync("");


            base.OnAppearing();

            ConnectionClass connectionClass = new ConnectionClass();

            if (connectionClass.CheckConnection()) {

                _vm.UpdateApp();
            }

            // Uses the same MyTaskList key that OnDisappearing updates, pairing each visit.
            UserEngagement.saveUserEngagement(UserEngagementConstent.MyTaskList);

        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            UserEngagement.updateUserEngagement(UserEngagementConstent.MyTaskList);
        }

        private async void PermitIssuedFrameTapped(System.Object sender, System.EventArgs e) {
            // Each handler sets all three frames so only the tapped one is green; load errors are
            // swallowed, leaving the colours changed.
            try {
                PermitIssed.BackgroundColor = Color.LightGreen;
                PermitClosed.BackgroundColor = Color.LightBlue;
                PermitAwating.BackgroundColor = Color.LightBlue;
                await _vm.GetPermitTypeAsync("Permit Issued");

            }
            catch (Exception) {

            }
        }

        private async void PermitClosedFrameTapped(System.Object sender, System.EventArgs e) {
            try {
                PermitIssed.BackgroundColor = Color.LightBlue;
                PermitClosed.BackgroundColor = Color.LightGreen;
                PermitAwating.BackgroundColor = Color.LightBlue;
                await _vm.GetPermitTypeAsync("Permit Closed");


            }
            catch (Exception) {

            }
        }

        private async void AwatingApprovalCommand(object sender, System.EventArgs e) {
            try {
                PermitIssed.BackgroundColor = Color.LightBlue;
                PermitClosed.BackgroundColor = Color.LightBlue;
                PermitAwating.BackgroundColor = Color.LightGreen;
                await _vm.GetPermitTypeAsync("Awaiting Approval to Conduct TBT");

            }
            catch (Exception) {
            }
        }
    }
}
