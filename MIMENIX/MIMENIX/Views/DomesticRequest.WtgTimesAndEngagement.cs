/*
 * Handles the page's start and stop date-time fields and records time spent on the page. The start
 * and stop handlers open a modal dialog, passing this page and the field's current text. The page
 * implements IDateTimeSelected, whose two methods write a chosen string into the matching field.
 * onStopPopUp instead rebuilds the page with pickers bound to StopTime. OnAppearing and
 * OnDisappearing bracket each visit with a save call and then an update call.
 */
using Acr.UserDialogs;
using Plugin.Media;
using MIMENIX.custom_view;
using MIMENIX.Models;
using MIMENIX.utils;
using System;
using Xamarin.Forms;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {

        public void onStopPopUp()
        {
            // Replaces the page's whole content, so the earlier layout is gone until the page is
            // rebuilt.
            BackgroundColor = Color.White;
            TimePicker timePicker = new TimePicker
            {
                FontSize = 14,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Format = "hh:mm tt",
            };
            // Resolves StopTime against the page's BindingContext, so it needs that property to be
            // set.
            timePicker.SetBinding(TimePicker.TimeProperty, "StopTime", BindingMode.TwoWay);
            DatePicker datePicker = new DatePicker
            {
                FontSize = 14,
                TextColor = Color.Black,
                IsVisible = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            datePicker.SetBinding(DatePicker.DateProperty, "StopTime");
            // SetBinding on the same property replaces the binding set just above, so this two-way
            // binding is the one in effect.
            datePicker.SetBinding(DatePicker.DateProperty, new Binding { Path = "StopTime", Mode = BindingMode.TwoWay, StringFormat = "{0:dd-MM-yyyy}" });
            Xamarin.Forms.Button button = new Xamarin.Forms.Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "OK"
            };

            button.Clicked += async (object s1, EventArgs e1) =>
            {
                try
                {
                    await DisplayAlert(
                    "Selected Time",
                    "Time chosen: " + timePicker.Time.ToString(),
                    "OK");
                    // PopAsync runs only after the user dismisses the alert, because the alert is
                    // awaited first.
                    await Navigation.PopAsync();
                }
                catch (Exception g)
                {
                    // Any failure in the alert or the navigation is written to the console and not
                    // rethrown, so the page stays as it is.
                    Console.WriteLine("" + g.ToString());
                }
            };

            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 10, 0),
                Children =
            {
                timePicker,datePicker,button
             }
            };
            Content = stackLayout;
        }
    }



    //Set Permit for start ,stop Date_Time
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {
        private void OnStopWTGAsync(object sender, EventArgs e)
        {
            CustomStopDateTimeDialog customStopDateTimeDialog = new CustomStopDateTimeDialog(this, Work_WTG_Stop_Date.Text);
            // The push is not awaited, so this handler returns before the dialog is shown.
            // Wrapping the dialog in a NavigationPage gives it its own navigation stack.
            Navigation.PushModalAsync(new Xamarin.Forms.NavigationPage(customStopDateTimeDialog));
        }

        private void OnStartWTGAsync(object sender, EventArgs e)
        {
            CustomStartDateTimeDialog customStartDateTimeDialog = new CustomStartDateTimeDialog(this, Work_WTG_Start_Date.Text);
            Navigation.PushModalAsync(new Xamarin.Forms.NavigationPage(customStartDateTimeDialog));
        }
        public void OnStopDateTimeSelected(string dateTime)
        {
            Work_WTG_Stop_Date.Text = dateTime;
        }
        public void OnStartDateTimeSelected(string dateTime)
        {
            Work_WTG_Start_Date.Text = dateTime;
        }


    }

    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each appearance saves an engagement entry under PermitRequestFrom, and the matching
            // update runs in OnDisappearing.
            UserEngagement.saveUserEngagement(UserEngagementConstent.PermitRequestFrom);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            UserEngagement.updateUserEngagement(UserEngagementConstent.PermitRequestFrom);
        }
    }

}
