/*
 * Builds a row template for a two-column list: each item shows its EmployeeDetails and Description
 * text side by side, split by thin vertical lines and wrapped in a bordered frame.
 */
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using MIMENIX.custom_view;
using MIMENIX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DomesticRequest : ContentPage, IDateTimeSelected

    {
        /// <summary>
        /// Static and stateless, so every call returns a new, independent template.
        /// </summary>
        private static DataTemplate CreateEmployeeDescriptionTemplate()
        {
            // The lambda runs once per displayed item, so every row gets its own grid, labels and
            // dividers rather than sharing view instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0
                };
                // Equal star weights split the width evenly: in a 400-unit row each column gets
                // 200, whatever the length of the text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });

                var employeeLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path is resolved against each item's BindingContext; if the item lacks that
                // property, the label stays empty.
                employeeLabel.SetBinding(Label.TextProperty, "EmployeeDetails");
                Grid.SetColumn(employeeLabel, 0);
                grid.Children.Add(employeeLabel);

                var descriptionLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                Grid.SetColumn(descriptionLabel, 1);
                grid.Children.Add(descriptionLabel);

                // It is added after the label in the same column, so it sits over it; EndAndExpand
                // pins the 1-unit line to the column's right edge, which draws the separator
                // between the two columns.
                var firstDivider = new BoxView
                {
                    BackgroundColor = Color.DarkSlateGray,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 1
                };
                Grid.SetColumn(firstDivider, 0);
                grid.Children.Add(firstDivider);

                // The same kind of line at the right edge of column 1 closes the row on its right
                // side.
                var secondDivider = new BoxView
                {
                    BackgroundColor = Color.DarkSlateGray,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 1
                };
                Grid.SetColumn(secondDivider, 1);
                grid.Children.Add(secondDivider);

                // The zero-padding frame supplies the outer border around both cells.
                return new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.DarkSlateGray,
                    Content = grid
                };
            });
        }
    }
}
