/*
 * Builds the list-row template for attached material photos: a bordered three-column grid holding
 * a thumbnail, the file name and a delete icon. Each row binds to its item's ImagePathName,
 * FileName and IsEnableEditing. Tapping the thumbnail calls the page's ShowMaterialImage handler,
 * and tapping the icon calls OnRemoveMaterialImage.
 */
using Xamarin.Forms;
using MIMENIX.custom_view;

namespace MIMENIX.Views
{
	public partial class DomesticRequest : ContentPage, IDateTimeSelected
	{
		DataTemplate MaterialImageTemplate()
		{
			// The factory runs once for each row it builds, so every row gets its own controls and
			// recognizers, but all rows share the same page handlers.
			return new DataTemplate(() =>
			{
				var grid = new Grid { Padding = 0, RowSpacing = 0 };
				// Star widths of 2.5:5:2.5 give the image and delete columns a quarter of the
				// width each and the name column half.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

				var imageStack = new StackLayout
				{
					Padding = 0,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(imageStack, 0);
				var materialImage = new Image { HeightRequest = 25, WidthRequest = 25 };
				materialImage.SetBinding(Image.SourceProperty, "ImagePathName");
				var imageTap = new TapGestureRecognizer();
				imageTap.Tapped += ShowMaterialImage;
				materialImage.GestureRecognizers.Add(imageTap);
				imageStack.Children.Add(materialImage);
				grid.Children.Add(imageStack);

				var fileNameLabel = new Label
				{
					Margin = new Thickness(10, 0, 10, 0),
					HorizontalOptions = LayoutOptions.Center,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(fileNameLabel, 1);
				fileNameLabel.SetBinding(Label.TextProperty, "FileName");
				grid.Children.Add(fileNameLabel);

				var deleteStack = new StackLayout
				{
					Padding = 0,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(deleteStack, 2);
				// When the item's IsEnableEditing is false, the delete column is both hidden and
				// disabled, so the row cannot be removed.
				deleteStack.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");
				deleteStack.SetBinding(VisualElement.IsEnabledProperty, "IsEnableEditing");
				var deleteImage = new Image
				{
					HeightRequest = 20,
					Source = "delete_button",
					WidthRequest = 20
				};
				deleteImage.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");
				var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				deleteTap.Tapped += OnRemoveMaterialImage;
				deleteImage.GestureRecognizers.Add(deleteTap);
				deleteStack.Children.Add(deleteImage);
				grid.Children.Add(deleteStack);

				// A 1-unit BoxView at the end edge of each column draws the vertical dividers; the
				// last one sits against the frame border.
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

				// The frame draws the outer border in the same colour as the dividers.
				return new Frame
				{
					Padding = 0,
					BorderColor = Color.DarkSlateGray,
					Content = grid
				};
			});
		}
	}
}
