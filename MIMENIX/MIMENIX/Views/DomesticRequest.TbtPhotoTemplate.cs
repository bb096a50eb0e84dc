/*
 * Builds the row template for a list of attached photos and shows the selected permit type's
 * instructions in an alert. The template lays out a thumbnail, a file name and a delete icon in a
 * three-column grid, with thin column separators, inside a bordered frame. Each row binds to its
 * item's ImagePathName, FileName and IsEnableEditing. Taps on the thumbnail go to ShowTBTImage,
 * and taps on the delete icon go to OnRemoveImage.
 */
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using MIMENIX.Class;
using MIMENIX.custom_view;
using MIMENIX.Models;
using MIMENIX.Services;
using MIMENIX.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {
        /// <summary>
        /// When InstructionsToShow is null, a fixed fallback message is shown instead. An empty
        /// string still takes the first branch and shows an empty alert.
        /// </summary>
        private async void ShowPermitInstruction()
        {
            try
            {
                if (_vm.PermitTypeModel.InstructionsToShow != null)
                {
                    UserDialogs.Instance.Alert(_vm.PermitTypeModel.InstructionsToShow, "Previous Permit Visit", "OK");
                }
                else
                {
                    UserDialogs.Instance.Alert("No permit instruction found", "Previous Permit Visit", "OK");
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while reading the view model or opening the alert is shown
                // as a three-second toast instead of leaving the method.
                UserDialogs.Instance.Toast($"Image Data Failed : {ex.Message}", TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Each call returns a new frame with its own controls and gesture recognizers, so rows
        /// never share views. Bindings resolve against each row's binding context.
        /// </summary>
        private View LoadImageItemTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = Color.DarkSlateGray
            };

            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            // The star weights 2.5 : 5 : 2.5 give the image and delete columns a quarter of the
            // width each and the file name half. For example, a 400-unit row splits into 100, 200
            // and 100.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

            var imageLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(imageLayout, 0);
            var image = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                IsEnabled = true
            };
            // The tap sender is this image, whose BindingContext is the row's item.
            image.SetBinding(Image.SourceProperty, "ImagePathName");
            var imageTap = new TapGestureRecognizer();
            imageTap.Tapped += ShowTBTImage;
            image.GestureRecognizers.Add(imageTap);
            imageLayout.Children.Add(image);
            grid.Children.Add(imageLayout);

            var fileNameLabel = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(0),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(fileNameLabel, 1);
            fileNameLabel.SetBinding(Label.TextProperty, "FileName");
            grid.Children.Add(fileNameLabel);

            var removeLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(removeLayout, 2);
            // Both the container's enabled state and the icon's visibility follow IsEnableEditing.
            // When it is false, the icon is hidden and cannot be tapped.
            removeLayout.SetBinding(VisualElement.IsEnabledProperty, "IsEnableEditing");
            var removeImage = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "delete_button"
            };
            removeImage.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");
            var removeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            removeTap.Tapped += OnRemoveImage;
            removeImage.GestureRecognizers.Add(removeTap);
            removeLayout.Children.Add(removeImage);
            grid.Children.Add(removeLayout);

            // Each separator is one unit wide, and EndAndExpand places it at the right edge of its
            // column, including the last column. They are added after the content, so they draw on
            // top of it.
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

            frame.Content = grid;
            return frame;
        }
    }
}
