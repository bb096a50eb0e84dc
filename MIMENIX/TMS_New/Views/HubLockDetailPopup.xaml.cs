/*
 * Collects an employee name and description for a hub-lock request and checks that neither is
 * empty. It saves the record through a view model, hands it to DomesticRequest.obj and closes the
 * popup. Appearing and disappearing record and then update a HUB_LOCK user-engagement entry.
 */
using MIMENIX.ViewModel;
using MIMENIX.Views;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using MIMENIX_Web.Model;
using MIMENIX.utils;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;


namespace TMS_New.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubLockDetailPopup : PopupPage
    {
        /// <summary>
        /// Stamped on every submitted record; it stays 0 when the one-argument constructor is used.
        /// </summary>
        int Requestid;
        DomesticRequestViewModel _vm;

        public HubLockDetailPopup(bool isDomestic)
        {
            InitializeComponent();
            BindingContext = _vm = new DomesticRequestViewModel(this);

        }

        public HubLockDetailPopup(bool isDomestic, int RequestID)
        {
            Requestid = RequestID;
            InitializeComponent();
            BindingContext = _vm = new DomesticRequestViewModel(this);

        }
        async void OnClose(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
        async void OnSubmit(object sender, EventArgs e)
        {
            DomesticRequestViewModel viewModel = new DomesticRequestViewModel();
            HUBLockEmployeeModel hubLockEmployee = new HUBLockEmployeeModel();
            hubLockEmployee.RequestID = Requestid;
            hubLockEmployee.EmployeeDetails = HubEmployeName.Text;
            hubLockEmployee.Description = HubEmployeDescription.Text;
            // The creation time comes from the device clock at submit time, not from when the
            // popup opened.
            hubLockEmployee.CreatedOn = DateTime.Now;

            // Only null and "" are rejected, so a name made of spaces passes. The name is checked
            // before the description, so at most one alert shows per tap.
            if (hubLockEmployee.EmployeeDetails == null || hubLockEmployee.EmployeeDetails.Equals(""))
                UserDialogs.Instance.Alert("Employee Name can't be null", "Alert", "OK");
            else if (hubLockEmployee.Description == null || hubLockEmployee.Description.Equals(""))
                UserDialogs.Instance.Alert("Description can't be null", "Alert", "OK");
           else
            {
                // The save is awaited before the parent page is updated and the popup closes; if
                // it throws, neither later step runs.
                await viewModel.saveHubData(hubLockEmployee);
                DomesticRequest.obj.updateHUBDetails(hubLockEmployee);
                await PopupNavigation.Instance.PopAsync();
            }
        }


        /// <summary>
        /// method to close the popup
        /// </summary>
        private async void OnClosePupup(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the update in OnDisappearing through the same HUB_LOCK constant.
            UserEngagement.saveUserEngagement(UserEngagementConstent.HUB_LOCK);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            UserEngagement.updateUserEngagement(UserEngagementConstent.HUB_LOCK);
        }
        protected virtual Task OnAppearingAnimationEnd()
        {
            return Content.FadeTo(0.5);
        }
        protected virtual Task OnDisappearingAnimationBegin()
        {
            return Content.FadeTo(1);
        }
        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button does not
        /// dismiss the popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            return true;
        }
        protected override bool OnBackgroundClicked()
        {

            return base.OnBackgroundClicked();
        }

    }
}
