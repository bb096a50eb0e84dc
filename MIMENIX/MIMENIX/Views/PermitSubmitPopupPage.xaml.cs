/*
 * Popup that takes an optional next-visit message and submits it as permit data for the request ID
 * given to the constructor. On submit, the view model is called with the text, and on success the
 * page beneath the popup is popped; the popup itself is then closed either way. Showing and hiding
 * the popup record user engagement under the permit-submit key, and the back button cannot close
 * it.
 */
using Rg.Plugins.Popup.Pages;
using System;
using MIMENIX.ViewModel;
using MIMENIX.utils;
using Rg.Plugins.Popup.Services;
using System.CodeDom.Compiler;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermitSubmitPopupPage : PopupPage
    {
        /// <summary>
        /// Set once in the constructor and sent with every submission.
        /// </summary>
        int RequestID;
        public PermitSubmitPopupPage(int Request_ID)
        {
            RequestID = Request_ID;
            InitializeComponent();
        }

        async void OnPermitSubmit(object sender, EventArgs e)
        {
            DomesticRequestViewModel domesticRequest = new DomesticRequestViewModel();

            // An untouched entry can have null text, so that case sends an empty string instead.
            if (NextVisitMessage.Text == null)
            {
                if (await domesticRequest.SendPermitData("", this.RequestID, true))
                {
                    Navigation.PopAsync(); 
                }
            }
            else
            {
                if (await domesticRequest.SendPermitData(NextVisitMessage.Text, this.RequestID, true))
                {
                    Navigation.PopAsync(); 
                }
            }


            // Runs whether or not SendPermitData returned true, so a failed submission still
            // closes the popup.
            await PopupNavigation.Instance.PopAsync(true);
        }

        //Closing the Popup
        async void OnClosePupup(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        void OnOpenFromPupup(object sender, EventArgs e)
        {
           
        }

        
        void onToPlaceTextChanged(object sender, TextChangedEventArgs e)
        {

        }

        void OnOpenToPupup(object sender, EventArgs e)
        {
            

        }

        #region Lifecycle Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Starts the engagement record here; OnDisappearing updates the same key when the
            // popup hides.
            UserEngagement.saveUserEngagement(UserEngagementConstent.PermitSubmit);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            UserEngagement.updateUserEngagement(UserEngagementConstent.PermitSubmit);
        }


        protected virtual System.Threading.Tasks.Task OnAppearingAnimationEnd()
        {
            // Fades the content to half opacity; OnDisappearingAnimationBegin fades it back to
            // full.
            return Content.FadeTo(0.5);
        }

        protected virtual System.Threading.Tasks.Task OnDisappearingAnimationBegin()
        {
            return Content.FadeTo(1);
        }
        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return true;
        }

        // Invoked when background is clicked
        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }


        #endregion

    }
}
