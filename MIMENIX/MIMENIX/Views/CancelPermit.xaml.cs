/*
 * Shows a popup that collects a cancellation remark for one permit request, then asks the domestic
 * request view model to cancel it. If the cancel succeeds, the page behind the popup is popped
 * before the popup itself closes. Appearing and disappearing record user engagement under the same
 * constant.
 */
using Acr.UserDialogs;
using MIMENIX.ViewModel;
using MIMENIX.utils;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelPermit : Rg.Plugins.Popup.Pages.PopupPage
    {      

        /// <summary>
        /// Set once in the constructor and passed to CancelPermitData as the request to cancel.
        /// </summary>
        int PermitRequestID;

        public CancelPermit(int RequestId)
        {
            this.PermitRequestID = RequestId;
            InitializeComponent();           
        }


        private async void OnPermitCancel(object sender, EventArgs e)
        {
            DomesticRequestViewModel domesticRequestViewModel = new DomesticRequestViewModel();
            string PermitRemark = CancelPermitMessage.Text;
            // Whitespace counts as empty: "  " trims to length 0, so the alert shows and the popup
            // stays open.
            if (PermitRemark == null || PermitRemark.Trim().Length == 0)
            {
                UserDialogs.Instance.Alert("Cancel remark is required", "Cancel Remark", "OK");
            }
            else
            {
                bool isCancel = await domesticRequestViewModel.CancelPermitData(PermitRemark, this.PermitRequestID);
                if (isCancel)
                {
                   await this.Navigation.PopAsync();
                }
                // Runs whether or not the cancel succeeded, so the popup always closes after a
                // request is sent.
                await PopupNavigation.Instance.PopAsync();
            }
        }

        private async void OnClosePupup(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            UserEngagement.saveUserEngagement(UserEngagementConstent.CANCEL_PERMIST);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Pairs with the save in OnAppearing, using the same engagement constant.
            UserEngagement.updateUserEngagement(UserEngagementConstent.CANCEL_PERMIST);
        }
    }
}
