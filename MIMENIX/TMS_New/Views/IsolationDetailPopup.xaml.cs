/*
 * Popup form that builds an isolation record from three text fields and the request ID given at
 * construction, checks each field is non-empty, then saves it through DomesticRequestViewModel,
 * passes it to DomesticRequest.obj and closes itself. Showing and hiding the page record user
 * engagement under the ISOLATION constant.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using MIMENIX.ViewModel;
using MIMENIX_Web.Model;
using MIMENIX.Views;

namespace TMS_New.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IsolationDetailPopup : PopupPage
	{
		/// <summary>
		/// Only set by the two-argument constructor; otherwise stays 0 and is copied into the saved
		/// record as is.
		/// </summary>
		int Requestid;
		DomesticRequestViewModel _vm;
		public IsolationDetailPopup (bool isDomestic)
		{
			InitializeComponent ();
		}
		public IsolationDetailPopup(bool isDomestic,int RequestID)
		{
			this.Requestid = RequestID;
			InitializeComponent();
		}

		async void OnClose(object sender, EventArgs e)
		{
			await PopupNavigation.Instance.PopAsync(true);
		}
		/// <summary>
		/// Fields are checked in order (name, description, verifier) and only the first empty one
		/// raises an alert; e.g. name "Pump" with an empty description shows the description alert,
		/// saves nothing and leaves the popup open.
		/// </summary>
		async void OnSubmit(object sender, EventArgs e)
		{
			var viewModel = new DomesticRequestViewModel();
			IsolationEquipmentModel isolation = new IsolationEquipmentModel();
			isolation.RequestID = Requestid;
			isolation.EquipmentName = EquipmentName.Text;
			isolation.Description = IsolationDescription.Text;
			isolation.VerifiedBy = fromPlace.Text;
			// Uses the device's local clock.
			isolation.CreatedOn = DateTime.Now;
			if (isolation.EquipmentName == null || isolation.EquipmentName.Equals(""))
			{
				Acr.UserDialogs.UserDialogs.Instance.Alert("Equipment/Device Name cant be empty","Alert","OK");
			}
			else if (isolation.Description == null || isolation.Description.Equals(""))
			{
				Acr.UserDialogs.UserDialogs.Instance.Alert("Description of isolation cant be empty", "Alert", "OK");
			}
			else if (isolation.VerifiedBy == null || isolation.VerifiedBy.Equals(""))
			{
				Acr.UserDialogs.UserDialogs.Instance.Alert("Verifier cant be empty", "Alert", "OK");
			}
		
			else
			{
				// The save is awaited before the parent page is updated and the popup closes.
				await viewModel.saveIsolationData(isolation);
				DomesticRequest.obj.updateIsolationDetails(isolation);
				await PopupNavigation.Instance.PopAsync(true);
			}
		}
		async void OnClosePupup(object sender, EventArgs e)
		{
			await PopupNavigation.Instance.PopAsync(true);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Paired with the update call in OnDisappearing for the same constant.
			MIMENIX.utils.UserEngagement.saveUserEngagement(MIMENIX.utils.UserEngagementConstent.ISOLATION);
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			MIMENIX.utils.UserEngagement.updateUserEngagement(MIMENIX.utils.UserEngagementConstent.ISOLATION);
		}

		protected virtual Task OnAppearingAnimationEnd()
		{
			// Dims the content to half opacity over 250 ms; the disappear animation restores full
			// opacity.
			return Content.FadeTo(0.5, 250);
		}

		protected virtual Task OnDisappearingAnimationBegin()
		{
			return Content.FadeTo(1, 250);
		}


		/// <summary>
		/// Returning true marks the press as handled, so the popup stays open.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			// Prevent hardware back button for Pop-up page
			return true;
		}

		// Invoked when background is clicked
		protected override bool OnBackgroundClicked()
		{
			// Return false if you don't want to close this popup page when a background of the popup page is clicked
			return base.OnBackgroundClicked();
		}
	}
}
