/*
 * Builds the row view shown for each LOTO photo on the page: a thumbnail, its file name and a
 * delete icon in a three-column grid with thin dividers, all inside a bordered frame. Every
 * control binds to the row's binding context (ImagePathName, FileName, IsEnableEditing), so one
 * view works for any item. Taps on the thumbnail and on the delete icon go to the page's
 * ShowLotoImage and OnRemoveLotoImage handlers.
 */
using MIMENIX.custom_view;
using Rg.Plugins.Popup.Services;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {

        /// <summary>
        /// Each call returns new controls and gesture recognizers, so no two rows share them.
        /// </summary>
        public View LoadLotoImageTemplate()
        {
            var showImageTap = new TapGestureRecognizer();
            showImageTap.Tapped += ShowLotoImage;

            var lotoImage = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                GestureRecognizers = { showImageTap }
            };
            // The 25x25 thumbnail takes its source from the item's ImagePathName and changes when
            // that value changes.
            lotoImage.SetBinding(Image.SourceProperty, "ImagePathName");

            var fileNameLabel = new Label
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Center,
            };
            fileNameLabel.SetBinding(Label.TextProperty, "FileName");

            var removeImageTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            removeImageTap.Tapped += OnRemoveLotoImage;

            var deleteImage = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "delete_button",
                GestureRecognizers = { removeImageTap }
            };
            // IsVisibleProperty here is the inherited VisualElement property. When the item's
            // IsEnableEditing is false, the icon and its layout are both hidden and the third
            // column stays empty.
            deleteImage.SetBinding(IsVisibleProperty, "IsEnableEditing");

            var deleteLayout = new StackLayout()
            {
                Children =
                {
                    deleteImage
                },
                Padding = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            deleteLayout.SetBinding(IsVisibleProperty, "IsEnableEditing");

            // Star widths of 2.5:5:2.5 split the row 25%/50%/25%. On a row 400 units wide that
            // gives 100, 200 and 100, so the file name gets half the row.
            var grid = new Grid()
            {
                Padding = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(2.5, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(5.0, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(2.5, GridUnitType.Star)}
                },
            };

            grid.Children.Add(new StackLayout()
            {
                Children =
                {
                    lotoImage
                },
                Padding = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            }, 0, 0);

            grid.Children.Add(fileNameLabel, 1, 0);

            grid.Children.Add(deleteLayout, 2, 0);

            //Grid Separator
            //---------------------//
            grid.Children.Add(new BoxView
            {
                BackgroundColor = Color.DarkSlateGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 1,
            }, 0, 0);
            // Each 1-unit BoxView shares its column's cell and is aligned to the end, which draws
            // a vertical line at the column's right edge. It is added after the content, so it is
            // drawn on top.
            grid.Children.Add(new BoxView
            {
                BackgroundColor = Color.DarkSlateGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 1,
            }, 1, 0);
            grid.Children.Add(new BoxView
            {
                BackgroundColor = Color.DarkSlateGray,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 1,
            }, 2, 0);

            // Zero padding lets the grid reach the frame's border, so the last divider lies along
            // the right border.
            return new Frame()
            {
                Padding = 0,
                BorderColor = Color.DarkSlateGray,
                Content = grid,
            };

        }


    }
}
