using System;
using System.Globalization;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using MIMENIX.Class;

namespace MIMENIX.custom_view
{
    /// <summary>
    /// Modal page for picking a stop date and time; the result goes back through IDateTimeSelected
    /// when OK is pressed.
    /// </summary>
    public class CustomStopDateTimeDialog : ContentPage
    {
        DatePicker datePicker;
        TimePicker timePicker;
        Button okButton;
        public IDateTimeSelected dateTimeSelected;
        /// <summary>
        /// The date string must hold a date, one space, then a time as H:M:S, e.g. "25-03-2024
        /// 14:30:00"; anything else throws here.
        /// </summary>
        public CustomStopDateTimeDialog (IDateTimeSelected DateTimeSelected, string date)
        {
            string[] splitDateTime = date.Split(' ');
            dateTimeSelected = DateTimeSelected;
            // Create DatePicker
            datePicker = new DatePicker
            {
                Format = "dd-MM-yyyy",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The date part is always day first, whatever the device's date order.
            datePicker.Date = DateTime.ParseExact(splitDateTime[0], "dd-MM-yyyy", CultureInfo.CurrentCulture);


            // Create TimePicker
            timePicker = new TimePicker
            {
                Format = "HH:mm",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // All three time parts are required; "14:30" has no seconds and throws at split[2].
            string[] split = splitDateTime[1].Split(':');
            var setTime = new TimeSpan(int.Parse(split[0]), int.Parse(split[1]), int.Parse(split[2]));
            timePicker.Time = setTime;
            // Create OK Button
            okButton = new Button
            {
                Text = "OK",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            okButton.Clicked += OnOKButtonClicked;

            // Create the content layout with a gray color box
            var contentStackLayout = new StackLayout
            {
                Children = { new Label {Text = "Select Date and Time" }, timePicker, datePicker, okButton }
            };
            var contentFrame = new Frame
            {
                Content = contentStackLayout,
                Padding = new Thickness(20),
                BackgroundColor = Color.LightGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 10
            };

            // Set the content of the page
            Content = contentFrame;
        }

        private void OnOKButtonClicked(object sender, EventArgs e)
        {
            // Get the selected date and time
            DateTime selectedDateTime = datePicker.Date + timePicker.Time;

            // The value goes back as "dd-MM-yyyy HH:mm:ss", the form the receiver parses.
            dateTimeSelected.OnStopDateTimeSelected(selectedDateTime.ToString("dd-MM-yyyy HH:mm:ss"));

            // The pop is not awaited, so the callback above always runs before the page closes.
            Navigation.PopModalAsync();
        }
    }
}
