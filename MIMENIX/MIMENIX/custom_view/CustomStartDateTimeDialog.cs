/*
 * A modal page shows a time picker and a day-first date picker, both preset from a caller's
 * date-time string, and hands the chosen value back through a callback. The constructor splits
 * that text on a space into a date part and a colon-separated time part, then builds the layout.
 * Pressing OK joins the two pickers, reports the result in the same text form, and pops the page
 * off the modal stack.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MIMENIX.custom_view
{
    public class CustomStartDateTimeDialog : ContentPage
    {
        DatePicker datePicker;
        TimePicker timePicker;
        Button okButton;
        public  IDateTimeSelected dateTimeSelected;
        /// <summary>
        /// date must be a day-first date, one space, then hours:minutes:seconds. Missing parts
        /// throw IndexOutOfRangeException, and a non-numeric time part throws FormatException. For
        /// a time part of 14:30:05, the time picker starts at 14 h 30 min 5 s.
        /// </summary>
        public CustomStartDateTimeDialog(IDateTimeSelected DateTimeSelected, string date)
        {
            String[] arr = date.Split(' ');
            String dat_text = arr[0];
            dateTimeSelected = DateTimeSelected;
            datePicker = new DatePicker { Format = "dd-MM-yyyy",VerticalOptions =  LayoutOptions.CenterAndExpand};
            // The date part is always day first, whatever the device locale.
            datePicker.Date = DateTime.ParseExact(dat_text, "dd-MM-yyyy", CultureInfo.CurrentCulture);
            timePicker = new TimePicker { Format = "HH:mm",VerticalOptions=LayoutOptions.CenterAndExpand};
            String time_text = arr[1];
            String[] timeArr = time_text.Split(':');
            TimeSpan time = new TimeSpan(int.Parse(timeArr[0]), int.Parse(timeArr[1]), int.Parse(timeArr[2]));
            timePicker.Time = time;
            okButton = new Button
            {
                Text = "OK",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            okButton.Clicked += OnOKButtonClicked;

            // Create layout
            StackLayout layout = new StackLayout
            {
                Children =
        {
            new Label
            {
                Text = "Select Date and Time",


            },

            timePicker,
            datePicker,
            okButton
        }
            };

            // Set the content of the dialog
            Frame frame = new Frame
            {
                Content = layout,
                Padding = new Thickness(20),
                BackgroundColor = Color.LightGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 10
            };

            Content = frame;
        }

        void OnOKButtonClicked(object sender, EventArgs e)
        {
            // DatePicker.Date holds midnight of the chosen day, so adding the picker's TimeSpan
            // yields the full date and time.
            DateTime dateTime = datePicker.Date + timePicker.Time;
            // The result is sent as "dd-MM-yyyy HH:mm:ss", the form the receiver parses.
            dateTimeSelected.OnStartDateTimeSelected(dateTime.ToString("dd-MM-yyyy HH:mm:ss"));
            // The callback has already run by the time the page is removed from the modal stack.
            Navigation.PopModalAsync();
        }
    }
}
