/*
 * Displays an image popup with a caption, closes it from either of two handlers by popping the
 * topmost popup with animation, and logs a view-image engagement entry when shown that is updated
 * when hidden.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePopup : Rg.Plugins.Popup.Pages.PopupPage {

        public ImagePopup(string ImagePathName, string photoType) {
            InitializeComponent();

            // The string converts implicitly to an ImageSource, so it may be a file path or a URI.
            ImagePopupShow.Source = ImagePathName;
            SelectedPhotoType.Text = photoType;
        }

        private async void OnClosePupup(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        private async void OnClose(object sender, EventArgs e) {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            utils.UserEngagement.saveUserEngagement(utils.UserEngagementConstent.VIEW_IMAGE);
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            // Pairs with the save in OnAppearing, so each showing is opened and then closed in the
            // log.
            utils.UserEngagement.updateUserEngagement(utils.UserEngagementConstent.VIEW_IMAGE);
        }
    }
}
