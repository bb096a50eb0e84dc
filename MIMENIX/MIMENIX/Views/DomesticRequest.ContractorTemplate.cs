/*
 * Builds the row template for a list on this page, where each row is a framed five-column grid.
 * Three labels show the bound EmployeeDetails, EmployeeDescription and AgencyName values, and a
 * fourth shows ClimbingValue. The last column holds a delete image that is shown only while
 * IsEnableEditing is true. Taps on the climbing value cell are routed to
 * OnNonFenrarioPersonPresentItemClick, and taps on the delete image to OnRemovePersonsNon. Thin
 * BoxViews draw the dividers between cells.
 */
using MIMENIX.Services;
using Xamarin.Forms;

namespace MIMENIX.Views
{
	public partial class DomesticRequest : ContentPage, custom_view.IDateTimeSelected
	{
		/// <summary>
		/// The factory lambda runs once for each row, so every row gets its own frame, grid, labels
		/// and tap recognizers, with values taken from that row's binding context.
		/// </summary>
		public DataTemplate LoadDataTemplate() 
		{
			return new DataTemplate(() =>
			{
				Frame frm = new Frame()
				{
					Padding = 0, BorderColor = Color.DarkSlateGray
				};

				// All five columns are 2* wide, so each takes one fifth of the row width.
				// Everything is placed in row 0.
				Grid grid = new Grid()
				{
					Padding = 0,
					RowSpacing = 0,

					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },

					}
				};

				Label employeeDetailsLabel = new Label
				{
					Margin = new Thickness(10, 0, 10, 0),
					FontSize = 12,
					HorizontalOptions = LayoutOptions.Center,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center,
				};
				employeeDetailsLabel.SetBinding(Label.TextProperty, "EmployeeDetails");
				grid.Children.Add(employeeDetailsLabel, 0, 0);

				Label employeeDescriptionLabel = new Label
				{
					Margin = new Thickness(10, 0, 10, 0),
					FontSize = 12,
					HorizontalOptions = LayoutOptions.Center,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center,
				};
				employeeDescriptionLabel.SetBinding(Label.TextProperty, "EmployeeDescription");
				grid.Children.Add(employeeDescriptionLabel, 1, 0);

				Label agencyNameLabel = new Label
				{
					Margin = new Thickness(10, 0, 10, 0),
					FontSize = 12,
					HorizontalOptions = LayoutOptions.Center,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center,
				};
				agencyNameLabel.SetBinding(Label.TextProperty, "AgencyName");
				grid.Children.Add(agencyNameLabel, 2, 0);

				// A separate recognizer is created for each row. The handler receives the tapped
				// label as its sender, which lets it reach that row's binding context.
				var climbingTap = new TapGestureRecognizer();
				climbingTap.Tapped += OnNonFenrarioPersonPresentItemClick;
				Label climbingValueLabel = new Label
				{
					Margin = new Thickness(10, 0, 10, 0),
					FontSize = 12,
					HorizontalOptions = LayoutOptions.Center,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center
				};
				climbingValueLabel.SetBinding(Label.TextProperty, "ClimbingValue");
				climbingValueLabel.GestureRecognizers.Add(climbingTap);
				grid.Children.Add(climbingValueLabel, 3, 0);

				StackLayout imageLayout = new StackLayout
				{
					Padding = 0 ,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
				};
				// Both the container and the image are bound to IsEnableEditing, so the delete
				// cell stays empty when editing is off.
				imageLayout.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");

				Image deleteImage = new Image
				{
					HeightRequest = 18 ,
					Source = "delete_button",
					WidthRequest = 18 ,
				};
				deleteImage.SetBinding(VisualElement.IsVisibleProperty, "IsEnableEditing");
				var removeTapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				removeTapGestureRecognizer.Tapped += OnRemovePersonsNon;
				deleteImage.GestureRecognizers.Add(removeTapGestureRecognizer);
				imageLayout.Children.Add(deleteImage);
				grid.Children.Add(imageLayout, 4, 0);

				// Each BoxView shares a cell with that cell's content and is pushed to the cell's
				// right edge, drawing a 1-unit vertical divider. The one in column 4 lines up with
				// the frame's right border.
				grid.Children.Add(new BoxView
				{
					BackgroundColor = Color.DarkSlateGray,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 1
				}, 0, 0);
				grid.Children.Add(new BoxView
				{
					BackgroundColor = Color.DarkSlateGray,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 1
				}, 1, 0);
				grid.Children.Add(new BoxView
				{
					BackgroundColor = Color.DarkSlateGray,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 1
				}, 2, 0);
				grid.Children.Add(new BoxView
				{
					BackgroundColor = Color.DarkSlateGray,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 1
				}, 3, 0);
				grid.Children.Add(new BoxView
				{
					BackgroundColor = Color.DarkSlateGray,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 1
				}, 4, 0);

				// The frame's DarkSlateGray border and zero padding close off the outer edges of
				// the grid, matching the dividers.
				frm.Content = grid;
				return frm;

			});
		}
	}
}
