using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using MIMENIX.ViewModel;


namespace TMS_New.Views
{

    /// <summary>
    /// This is ticket detail PopUp. 
    /// </summary>

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketDetailPopup : PopupPage
    {

        DomesticRequestViewModel _vm;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:TMS_New.Views.TicketDetailPopup"/> class and its define all control binding.
        /// </summary>
        /// <param name="isDomestic">If set to <c>true</c> is domestic.</param>
        public TicketDetailPopup(bool isDomestic)
        {
            InitializeComponent();


            this.BindingContext = _vm = new DomesticRequestViewModel(this);


        }


        public void myFromPickerSelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This is place picker change event for To Loaction
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public void placeToPickerSelectedIndexChanged(object sender, EventArgs e)
        {

        }

        public void myPickerSelectedIndexChanged(object sender, EventArgs e)
        {

        }


        async void OnSubmit(object sender, EventArgs e)
        {

        }

        void OnOpenFromPupup(object sender, EventArgs e)
        {


        }

        void onToPlaceTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {

            }


        }



        void OnOpenToPupup(object sender, EventArgs e)
        {


            if (toPlaceSearchTxt.IsVisible)
            {

                toPlacePicker.Focus();
            }
            else
            {
                toPlaceSearchTxt.IsVisible = true;
            }

            toPlaceSearchTxt.Focus();
            toPlaceSearchTxtLabel.IsVisible = false;

            toPlacePicker.SelectedIndex = -1;

        }

        /// <summary>
        /// This method used to close the pop up.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        async void OnClosePupup(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);

        }

        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }


    }
}
