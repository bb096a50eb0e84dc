/*
 * Builds in code a bordered three-column row whose labels bind to EquipmentName, Description and
 * VerifiedBy on the binding context it is given. LoadEquipmentTemplate lays out the grid, fills
 * each column with a bound label from CreateEquipmentLabel and a thin line from
 * CreateColumnSeparator, then wraps it in a Frame.
 */
using Xamarin.Forms;

using MIMENIX.custom_view;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {
        private static View LoadEquipmentTemplate()
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            // Equal star weights give each column a third of the width; only the ratio between the
            // 3.3 values matters.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.3, GridUnitType.Star) });

            grid.Children.Add(CreateEquipmentLabel("EquipmentName", 0));
            grid.Children.Add(CreateEquipmentLabel("Description", 1));
            grid.Children.Add(CreateEquipmentLabel("VerifiedBy", 2));

            // Separators go in the same cells as the labels and are added after them, so they draw
            // on top.
            grid.Children.Add(CreateColumnSeparator(0));
            grid.Children.Add(CreateColumnSeparator(1));
            grid.Children.Add(CreateColumnSeparator(2));

            return new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.DarkSlateGray,
                Content = grid
            };
        }

        private static Label CreateEquipmentLabel(string bindingPath, int column)
        {
            var label = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(label, column);
            // No source is given, so the path resolves against the inherited binding context.
            label.SetBinding(Label.TextProperty, new Binding(bindingPath));
            return label;
        }

        private static BoxView CreateColumnSeparator(int column)
        {
            var separator = new BoxView
            {
                BackgroundColor = Color.DarkSlateGray,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            Grid.SetColumn(separator, column);
            return separator;
        }
    }
}
