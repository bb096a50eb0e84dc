/*
 * Builds the row template for the hub photo list on the domestic request page. Each item becomes a
 * framed three-column row with a tappable thumbnail, its file name and a delete button. Taps go
 * back to the page's ShowHubImage and OnRemoveHubImage handlers, so the template only works as a
 * member of this page. Each row reads ImagePathName, FileName and IsEnableEditing from whatever
 * object is its binding context. The file also declares page fields and the RelatedMIMENIX2 data
 * class, whose values are all held as strings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using MIMENIX.Services;
using MIMENIX.ViewModels;
using MIMENIX.custom_view;
using Acr.UserDialogs;
using Plugin.FirebasePushNotification;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {
        /// <summary>
        /// Resource name of the JSON data for permit related risk activities; it is static, so
        /// every page instance shares it.
        /// </summary>
        private readonly static string jsonFileName_01 = "PermitRelatedRiskActivity.json";
        List<RelatedMIMENIX2> listModel = new List<RelatedMIMENIX2>();
        RelatedMIMENIX2 tempModel = new RelatedMIMENIX2();
        /// <summary>
        /// Starts as true, so a page counts as indoor until something sets it otherwise.
        /// </summary>
        private bool CurrentWorkingLocationIsIndoor { get; set; } = true;
        public CancellationTokenSource puaseRequestCancellationTokenSource = new CancellationTokenSource();


        /// <summary>
        /// Extension count, starting at zero for each new page instance.
        /// </summary>
        public int numberOfExtention { get; set; } = 0;

        private DataTemplate CreateHubImageTemplate()
        {
            // The factory lambda runs once per displayed item, so each row gets its own controls
            // and gesture recognizers instead of sharing them.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0
                };
                // Star widths 2.5 : 5 : 2.5 split the row 25% / 50% / 25%; on a 400-unit row that
                // is 100, 200 and 100.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

                var hubImage = new Image
                {
                    HeightRequest = 25,
                    WidthRequest = 25
                };
                hubImage.SetBinding(Image.SourceProperty, "ImagePathName");
                var showImageTap = new TapGestureRecognizer();
                // The tap sender is this Image, whose BindingContext is the row's item, so the
                // page handler receives the tapped photo's row.
                showImageTap.Tapped += ShowHubImage;
                hubImage.GestureRecognizers.Add(showImageTap);

                var imageLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                imageLayout.Children.Add(hubImage);
                Grid.SetColumn(imageLayout, 0);
                grid.Children.Add(imageLayout);

                var fileNameLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                fileNameLabel.SetBinding(Label.TextProperty, "FileName");
                Grid.SetColumn(fileNameLabel, 1);
                grid.Children.Add(fileNameLabel);

                var deleteLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The container is bound as well as the image, so turning editing off hides the
                // whole delete cell content and not only the icon.
                deleteLayout.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");

                var deleteImage = new Image
                {
                    HeightRequest = 20,
                    Source = "delete_button",
                    WidthRequest = 20
                };
                deleteImage.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");
                var removeImageTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                removeImageTap.Tapped += OnRemoveHubImage;
                deleteImage.GestureRecognizers.Add(removeImageTap);
                deleteLayout.Children.Add(deleteImage);
                Grid.SetColumn(deleteLayout, 2);
                grid.Children.Add(deleteLayout);

                // One 1-unit BoxView per column, pinned to the column's end edge, draws a vertical
                // line at the right of each cell, including the last, where it sits beside the
                // frame border.
                for (int column = 0; column < 3; column++)
                {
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

                // The Frame draws the outer border; zero padding keeps the grid flush against it
                // so the separators meet the border.
                return new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.DarkSlateGray,
                    Content = grid
                };
            });
        }
    }
    /// <summary>
    /// Plain data class of auto-properties only; flags such as IndexFlag and IsValid are strings,
    /// so any check on them must compare text.
    /// </summary>
    public class RelatedMIMENIX2
    {
        public string DepartmentRiskName { get; set; }//Name
        public string DepartmentRiskDesc { get; set; }//Description
        public string TaskCardID { get; set; }
        public string TaskDepartmentType { get; set; }
        public string IndexFlag { get; set; }
        public string IsValid { get; set; }
    }
}
