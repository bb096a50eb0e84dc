// Stand-in for Rg.Plugins.Popup (not served by any registry here): a popup is a ContentPage
// shown above the current page; PopupNavigation makes it appear and disappear.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }

        public bool HasSystemPadding { get; set; } = true;

        // Called when the user taps outside the popup; true lets the popup close.
        protected virtual bool OnBackgroundClicked() => true;
    }
}
