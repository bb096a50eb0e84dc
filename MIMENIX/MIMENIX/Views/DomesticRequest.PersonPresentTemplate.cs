/*
 * Builds the row template for the list of people present on the domestic request page and holds
 * the fixed date bounds used by its date pickers. Each row has three equal columns: the employee
 * details text, a climbing value that opens the page's item handler when tapped, and a delete
 * icon, shown only while editing, that calls the page's remove handler. Rows get their text and
 * visibility from bindings on each item's properties.
 */
using Acr.UserDialogs;
using MIMENIX.custom_view;
using MIMENIX.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : Xamarin.Forms.ContentPage, IDateTimeSelected
    {

        #region Fields

        /// <summary>
        /// Static, so DateTime.Now is read once when the type first initializes, not each time the
        /// page opens; a page opened later still uses that earlier moment as its minimum.
        /// </summary>
        static DateTimeOffset minimumDateTime = new DateTimeOffset(DateTime.Now);

        static DateTimeOffset maximumDateTime = new DateTimeOffset(new DateTime(2025, 12, 31));
        #endregion

        #region Private Method

        /// <summary>
        /// The factory lambda runs once per row, so each row gets its own labels, tap recognizers
        /// and handler subscriptions, and every binding resolves against that row's item.
        /// </summary>
        private DataTemplate CreatePersonPresentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
                // Equal star weights split the width into thirds, so a 300-unit-wide row gives
                // each column 100 units.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.0, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.0, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.0, GridUnitType.Star) });

                var employeeLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(employeeLabel, 0);
                employeeLabel.SetBinding(Label.TextProperty, "EmployeeDetails");
                grid.Children.Add(employeeLabel);

                var climbingLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(climbingLabel, 1);
                climbingLabel.SetBinding(Label.TextProperty, "ClimbingValue");
                var climbingTap = new TapGestureRecognizer();
                // The tapped label inherits the row's binding context, which lets the handler find
                // which item was tapped.
                climbingTap.Tapped += OnPersonPresentItemClick;
                climbingLabel.GestureRecognizers.Add(climbingTap);
                grid.Children.Add(climbingLabel);

                var deleteLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(deleteLayout, 2);
                // Binding both the container and the image to the same flag hides the whole delete
                // cell when editing is off.
                deleteLayout.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");

                var deleteImage = new Image
                {
                    HeightRequest = 18,
                    Source = "delete_button",
                    WidthRequest = 18
                };
                deleteImage.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");
                var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                deleteTap.Tapped += OnRemovePersons;
                deleteImage.GestureRecognizers.Add(deleteTap);
                deleteLayout.Children.Add(deleteImage);
                grid.Children.Add(deleteLayout);

                for (int column = 0; column < 3; column++)
                {
                    // A 1-unit-wide box aligned to the column's end draws a vertical divider on
                    // the right edge of each of the three columns.
                    var separator = new BoxView
                    {
                        BackgroundColor = Color.DarkSlateGray,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        WidthRequest = 1
                    };
                    Grid.SetColumn(separator, column);
                    grid.Children.Add(separator);
                }

                return new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.DarkSlateGray,
                    Content = grid
                };
            });
        }
        #endregion
    }
}
