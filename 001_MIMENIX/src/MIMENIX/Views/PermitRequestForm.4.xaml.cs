using Acr.UserDialogs;
using MIMENIX.custom_view;
using MIMENIX.DependancyInterface;
using MIMENIX.ViewModel;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DomesticRequest : Xamarin.Forms.ContentPage, IDateTimeSelected
    {

        #region Constructor

        static DateTimeOffset minimumDateTime = new DateTimeOffset(DateTime.Now);

        static DateTimeOffset maximumDateTime = new DateTimeOffset(new DateTime(2025, 12, 31));
        public DomesticRequest ()
		{
			InitializeComponent ();
            this.BindingContext = new PermitRequestViewModel(Navigation);
            // Two separate view models are created: the page binds to the first, while handlers
            // here read and write permitReqVM, the second, so their state is not shared with the
            // bindings.
            permitReqVM = new PermitRequestViewModel(Navigation);

        }

        #endregion

        #region Public Method

        private void OnPersonPresentItemClick(object sender, EventArgs e)
        {
            if (permitReqVM.IsEnableEditing)
            {
                // On other platforms this handler changes nothing, even when editing is enabled.
                if (Device.RuntimePlatform == Device.Android)
                {
                    // Adds five entries, i = 0 to 4. The last reuses "10+ ft" with the
                    // IsPersonPresent value left from i = 3, so the list ends with two "two"
                    // entries at "10+ ft".
                    for (int i = 0; i <= 4; i++)
                    {
                        if (i == 0)
                        {
                            tmpclimbValue = "1 ft";
                            permitReqVM.IsPersonPresent = "no one";
                        }
                        else if (i == 1)
                        {
                            tmpclimbValue = "4 ft";
                            permitReqVM.IsPersonPresent = "someone";
                        }
                        else if (i == 2)
                        {
                            tmpclimbValue = "7 ft";
                            permitReqVM.IsPersonPresent = "one";
                        }
                        else if (i == 3)
                        {
                            tmpclimbValue = "10+ ft";
                            permitReqVM.IsPersonPresent = "two";
                        }
                        else
                            tmpclimbValue = "10+ ft";

                        // listPersonPresent is static on PermitRequestViewModel, so rows added
                        // here persist across page instances until OnRemovePersons clears it.
                        PermitRequestViewModel.listPersonPresent.Add(new ClimbPerson() { YesPerson = permitReqVM.IsPersonPresent, ClimbValue = tmpclimbValue });
                    }
                    // Row creation runs only after all five entries are added; the count passed is
                    // the full list size, which includes entries left from earlier clicks.
                    permitReqVM.CreatePersonRows(PermitRequestViewModel.listPersonPresent.Count);
                    this.personpopulate.IsVisible = false;
                    this.scrlView.IsVisible = true;
                    // The prompt area is hidden and emptied only after rows are built; the scroll
                    // view takes its place.
                    this.personpopulate.Children?.Clear();
                }
            }
        }
        /// <summary>
        /// Resets the person list to empty. count restarts at 1 while personCount restarts at 0.
        /// </summary>
        private void OnRemovePersons(object sender, EventArgs e)
        {
            if (permitReqVM.IsEnableEditing == true)
            {
                // Hide the keyboard first so no open entry is left editing a row that is about to
                // be removed.
                DependencyService.Get<Interfaces.IKeyboardHelper>().HideKeyboard();
                Div_Person_Present.Children?.Clear();
                permitReqVM.count = 1;
                PermitRequestViewModel.listPersonPresent.Clear();
                permitReqVM.EmployeeDetails = string.Empty;
                permitReqVM.ClimbingValue = string.Empty;
                permitReqVM.personCount = 0;
                // Only Android brings back the prompt area, matching OnPersonPresentItemClick,
                // which fills rows only on Android.
                if (Device.RuntimePlatform == Device.Android)
                    this.personpopulate.IsVisible = true;
                else
                    this.personpopulate.IsVisible = false;
            }
        }

        /// <summary>
        /// async void event handler: the catch shows an alert on any failure, and finally always
        /// clears the loading flag, whether the upload succeeds or throws.
        /// </summary>
        private async void rOCAdded(object sender, EventArgs e)
        {
            try
            {
                await permitReqVM.GetDomesticFileUpload();
            }
            catch
            {
                await UserDialogs.Instance.AlertAsync("Oops something went wrong while opening record attachment. Please try again.", null, "OK");
            }
            finally
            {
                LoadingPopup.PopalertisBusy = false;
            }
        }

        #endregion

        #region Private Method

        private async void SetDate(DateTime selectedDate)
        {
            // FlagFrom picks which field receives the date; the same picker callback serves both
            // start and end dates.
            if (FlagFrom)
                FromDate.Text = selectedDate.ToString("dd MMM yyyy");
            else
                ToDate.Text = selectedDate.ToString("dd MMM yyyy");
        }

        /// <summary>
        /// Each row has three equal star columns: name, climbing height, which handles taps, and
        /// delete.
        /// </summary>
        private DataTemplate CreatePersonPresentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { Padding = new Thickness(0), RowSpacing = 0 };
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
                // Both the delete container and its image are bound to IsEnableEditing from the
                // row's binding context.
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

                // One 1-unit separator is added per column, aligned to the right edge with
                // EndAndExpand, drawing the column borders inside the frame.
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

                return new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.DarkSlateGray,
                    Content = grid
                };
            });
        }
        #endregion

        /// <summary>
        /// pagekeyType is ignored; FlagFrom alone decides the target field.
        /// </summary>
        public void OnDateTimeSelected(DateTime date, PageType pagekeyType)
        {
            SetDate(date);
        }
    }
}
