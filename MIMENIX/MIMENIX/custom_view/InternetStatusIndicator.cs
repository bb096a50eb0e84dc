using MIMENIX.Class;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MIMENIX.custom_view
{
    /// <summary>
    /// Icon showing online or offline state; the caller must call SetStatus, as it does not watch
    /// the network itself.
    /// </summary>
    public class InternetStatusIndicator : ContentView
    {
        private Image indicatorImage;

        public InternetStatusIndicator()
        {
            indicatorImage = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // Starts offline, so the icon never claims a connection before the first status
            // update.
            Content = indicatorImage;

            // Initially show the offline image.
            SetStatus(false);
        }

        // Method to update the indicator status.
        public void SetStatus(bool isOnline)
        {
            // Image names are resolved from platform resources; both files must exist in each
            // platform project.
            if (isOnline)
            {
                // Display the "Wi-Fi On" image
                indicatorImage.Source = "wifi_on.png";
            }
            else
            {
                // Display the "Wi-Fi Off" image
                indicatorImage.Source = "wifi_off.png";
            }
        }
    }
}
