/*
 * A popup page for entering or editing one person-present record that is marked non-Fenrario and
 * linked to a request id. The constructors choose between insert and update: only the one given an
 * existing record pre-fills the fields and switches to update mode. The radio handlers write the
 * climbing choice into the shared person object. OnSubmit copies the entry text into that object,
 * validates it, saves or updates it through a fresh DomesticRequestViewModel, passes it to
 * DomesticRequest.obj and closes the popup.
 */
using System;
using System.Threading.Tasks;
using MIMENIX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using MIMENIX_Web.Model;
using Acr.UserDialogs;
using System.ComponentModel;
using MIMENIX.utils;

namespace TMS_New.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonPresentNonDetailPopup : PopupPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Stays 0 when the first constructor is used, so records submitted from that popup carry
        /// RequestID 0.
        /// </summary>
        int Requestid;
        DomesticRequestViewModel _vm;
        /// <summary>
        /// Backing fields for the two properties below; the properties, unlike these, raise
        /// PropertyChanged when set.
        /// </summary>
        public bool _YesFenrarioPersonRadioButton;
        public bool _NoFenrarioPersonRadioButton;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The one record shared by the constructors, both radio handlers and OnSubmit, so a
        /// climbing choice made before submit is kept.
        /// </summary>
        PersonPresentModel person;
        /// <summary>
        /// True means OnSubmit saves a new record, false means it updates one; only a non-null
        /// record passed to the third constructor sets it false.
        /// </summary>
        bool isInsertData ;

        public bool YesFenrarioPersonRadioButton
        {
            get
            {
                return _YesFenrarioPersonRadioButton;
            }
            set
            {
                _YesFenrarioPersonRadioButton = value;
                RaisePropertyChanged("YesFenrarioPersonRadioButton");
            }
        }

        public bool NoFenrarioPersonRadioButton
        {
            get
            {
                return _NoFenrarioPersonRadioButton;
            }
            set
            {
                _NoFenrarioPersonRadioButton = value;
                RaisePropertyChanged("NoFenrarioPersonRadioButton");
            }
        }

        public PersonPresentNonDetailPopup(bool isDomestic)
        {
            isInsertData = true;
            InitializeComponent();
            person = new PersonPresentModel();
            // The view model is given this page and becomes the binding context for the XAML.
            BindingContext = _vm = new DomesticRequestViewModel(this);
        }

        public PersonPresentNonDetailPopup(bool isDomestic, int RequestID)
        {
            isInsertData = true;
            Requestid = RequestID;
            person = new PersonPresentModel();
            InitializeComponent();
            BindingContext = _vm = new DomesticRequestViewModel(this);
        }

        public PersonPresentNonDetailPopup(bool isDomestic, int RequestID,PersonPresentModel personPresent)
        {
            isInsertData = true;
            Requestid = RequestID;
            person = personPresent ?? new PersonPresentModel();
            InitializeComponent();
            BindingContext = _vm = new DomesticRequestViewModel(this);

            if (personPresent != null)
            {
                // The ID entry shows EmployeeDescription and the name entry shows EmployeeDetails;
                // OnSubmit reads them back into the same properties.
                NonFenrarioEmployeeID.Text = person.EmployeeDescription.ToString();
                NonFenrarioEmployeeName.Text = person.EmployeeDetails .ToString();
                NonFenrarioAgencyName.Text = person.AgencyName;
                person.Climbing = personPresent.Climbing;
                // ClimbingValue mirrors the flag as text, for example Climbing true gives "Yes",
                // and it is the value OnSubmit checks.
                person.ClimbingValue = person.Climbing?"Yes":"No";
                radioYes.IsChecked = person.Climbing;
                radioNo.IsChecked = !person.Climbing;

                // Only one property is set, so the other stays at its default of false.
                if (person.Climbing)
                {
                    YesFenrarioPersonRadioButton = true;
                }
                else
                {
                    NoFenrarioPersonRadioButton = true;
                }

                // Set last, after the fields are filled, so that submitting this popup updates the
                // passed record instead of inserting a copy.
                isInsertData = false;
            }
    }
        private void RaisePropertyChanged(string propertyName)
        {
            // Raises the event only when a handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Pops the topmost popup with animation and saves nothing.
        /// </summary>
        async void OnClose(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        async void OnSubmit(object sender, EventArgs e)
        {
            person.RequestID = Requestid;
            // Every record saved from this popup is marked as non-Fenrario.
            person.IsFenrario = false;
            person.EmployeeDetails = NonFenrarioEmployeeName.Text;
            person.EmployeeDescription = NonFenrarioEmployeeID.Text;
            person.AgencyName = NonFenrarioAgencyName.Text;

            // Checks run in order and the first one that fails shows its alert and leaves the
            // popup open; for example a name of "A" with an ID of "12345" (5 characters, under the
            // 12 required) shows the ID alert.
            if (person.EmployeeDetails == null || person.EmployeeDetails.Equals(""))
            {
                UserDialogs.Instance.Alert("Employee Name can't be empty", "Alert", "OK");
            }
            else if (person.EmployeeDescription == null || person.EmployeeDescription.Equals("") || person.EmployeeDescription.Length < 12)
            {
                UserDialogs.Instance.Alert("AdharCard Number is invalid", "Alert", "OK");
            }
            else if (person.AgencyName == null || person.AgencyName.Equals(""))
            {
                UserDialogs.Instance.Alert("Agency Name can't be empty", "Alert", "OK");
            }
            else if(person.ClimbingValue == null)
            {
                UserDialogs.Instance.Alert("Climbing must be selected", "Alert", "OK");
            }
            else
            {
                if (isInsertData)
                {
                    // The save or update is awaited before the page is told about the record and
                    // the popup closes.
                    await new DomesticRequestViewModel().savePersonPresentData(person);
                }
                else
                {
                    await new DomesticRequestViewModel().updatePersonPresentData(person);
                }
                // Hands the submitted record to the DomesticRequest page through its static obj
                // reference.
                MIMENIX.Views.DomesticRequest.obj.updatePersonPresentNonDetails(person);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);

            }

        }

        async void OnClosePupup(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The same engagement constant is saved here and updated in OnDisappearing, so each
            // showing is recorded as a pair.
            UserEngagement.saveUserEngagement(UserEngagementConstent.NonFenrarioPersonPresent);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            UserEngagement.updateUserEngagement(UserEngagementConstent.NonFenrarioPersonPresent);
        }

        /// <summary>
        /// Fades the content to half opacity.
        /// </summary>
        protected virtual Task OnAppearingAnimationEnd() => Content.FadeTo(0.5);

        protected virtual Task OnDisappearingAnimationBegin() => Content.FadeTo(1);

        /// <summary>
        /// Called when a hardware back button is pressed (Android only)
        /// Return true if you don't want to close this popup
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true keeps the popup open on the hardware back button, so it closes only
            // through the close handlers or a successful submit.
            return true;
        }

        /// <summary>
        /// Called when the background is clicked
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }


        /// <summary>
        /// Event on Yes or No radio button
        /// </summary>
        //Yes Climb radio button logic
        public void YesNonFenrarioPersonPresentRadioButton(System.Object sender, System.EventArgs e)
        {
            try
            {
                {
                    // Sets the flag and its text together, which lets the climbing check in
                    // OnSubmit pass after either button is tapped.
                    person.Climbing = true;
                    person.ClimbingValue = "Yes";
                }
            }
            catch (Exception exception)
            {
            }

        }

        //NO climb radio button logic
        public void NoNonSuzloPersonPresentRadioButton(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Mirrors the Yes handler with false and "No".
                person.Climbing = false;
                person.ClimbingValue = "No";
            }
            catch (Exception exception)
            {
            }

        }
    }
}
