/*
 * Shows a popup for one person present on a request: an employee chosen through a directory search
 * and a yes/no climbing answer. The three-argument constructor edits the model the caller passes
 * in. When that model already has a request id, the popup switches to update mode and locks the
 * name field. The radio handlers and the search list write into that model. The submit handler
 * validates it, checks new entries for duplicates, saves it, passes it to the DomesticRequest page
 * and closes the popup.
 */
using Acr.UserDialogs;
using MIMENIX;
using MIMENIX.ModelClass;
using MIMENIX.Services.PermitService;
using MIMENIX.utils;
using MIMENIX.ViewModel;
using MIMENIX_Web.Model;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TMS_New.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MIMENIX.Views;

namespace TMS_New.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonPresentDetailPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Set only by the three-argument constructor; with the other constructor it stays 0, and
        /// submit then looks up and stores entries under 0.
        /// </summary>
        private int Requestid;
        private DomesticRequestViewModel _vm;
        /// <summary>
        /// In the three-argument constructor this is the caller's own instance, so radio taps
        /// change the caller's object even if the popup is closed without saving.
        /// </summary>
        PersonPresentModel person;
        public bool _yesChecked { get; set; }
       public bool yesChecked
            {
                set { _yesChecked = value; }
                get { return _yesChecked; }
            }
        public int _searchBarStackLayoutHeight { get; set; }
        
             /// <summary>
             /// Set by the search handler to 0 or 200.
             /// </summary>
             public int searchBarStackLayoutHeight
            {
                set { _searchBarStackLayoutHeight = value; }
                get { return _searchBarStackLayoutHeight; }
            }
        public bool _noChecked { get; set; }
        public bool noChecked
        {
            set { _noChecked = value; }
            get { return _noChecked; }
        }
        public bool _IsEnableType { get; set; } = true;
        public bool IsEnableType
        {
            set { _IsEnableType = value; }
            get { return _IsEnableType; }
        }
        public bool _IsSearchEnable { get; set; } = true;
        public bool IsSearchEnable
        {
            set { _IsSearchEnable = value; }
            get { return _IsSearchEnable; }
        }
        ObservableCollection<string> data;
        PermitService permitService;
        public PersonPresentDetailPopup(bool isDomestic)
        {
            InitializeComponent();
            person = new PersonPresentModel();
            permitService = new PermitService();

            BindingContext = _vm = new DomesticRequestViewModel(this);
        }

        public PersonPresentDetailPopup(bool isDomestic, int RequesId, PersonPresentModel personPresent)
        {
            Requestid = RequesId;
            person = personPresent;
            InitializeComponent();
            permitService = new PermitService();
            BindingContext = _vm = new DomesticRequestViewModel(this);
            FenrarioEmplotyeeName.Text = personPresent.EmployeeDetails;

            // A positive RequestID marks an entry that is already saved. The radios are preset
            // from Climbing, the button reads "Update", and a disabled search bar showing the
            // stored name replaces the editable one, so the employee cannot be changed.
            if (personPresent.RequestID > 0)
            {
                person.Climbing = personPresent.Climbing;
                // ClimbingValue is refilled because the submit handler rejects a null
                // ClimbingValue.
                person.ClimbingValue = personPresent.Climbing ? "Yes" : "No";
                radioYes.IsChecked = person.Climbing;
                radioNo.IsChecked = !person.Climbing;
                if (person.Climbing)
                {
                    yesChecked = true;
                }
                else
                {
                    noChecked = true;
                }

                buttonSave.Text = "Update";
                searchBarAlready.Text = person.EmployeeDetails;
                searchBarAlready.IsEnabled = false;
                searchBarAlready.IsVisible = true;
                searchBar.IsVisible = false;
            }
            else
            {
                // The button text doubles as the mode flag: submit runs its duplicate check only
                // when the text is "Save".
                buttonSave.Text = "Save";
            }
        }

        /// <summary>
        /// Both close handlers pop the popup with animation and do not save; model changes already
        /// made by the radios remain.
        /// </summary>
        async void OnClose(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        public void YesPersonPresentRadioButton(object sender, EventArgs e)
        {
            try
            {
                // Sets both the flag and its text form, because submit validates the text and not
                // the bool.
                person.Climbing = true;
                person.ClimbingValue = "Yes";

            }
            catch (Exception)
            {

            }
        }

        public void NoPersonPresentRadioButton(object sender, EventArgs e)
        {
            try
            {
                person.Climbing = false;
                person.ClimbingValue = "No";
            }
            catch (Exception)
            {

            }
        }

        async void OnPersonPresentSubmit(object sender, EventArgs e)
        {
            // Saving goes through a separate view model created without a page argument; the bound
            // _vm is not used here.
            DomesticRequestViewModel domestic = new DomesticRequestViewModel();

            person.RequestID = Requestid;
            person.IsFenrario = true;
            // The name is read from FenrarioEmplotyeeName, which the list tap fills, not from the
            // search bar.
            person.EmployeeDetails = FenrarioEmplotyeeName.Text;


            // Stored entries for the request are loaded before validation, so the database is read
            // even when the input is then rejected.
            IList<PersonPresentModel> personResult = await App.Database.GetSinglePersonPresentTypeAsync(Requestid);
            if (person.EmployeeDetails == null || person.EmployeeDetails.Equals(""))
            {
                UserDialogs.Instance.Alert("Fenrario Employe Details can't be empty", "Alert", "OK");
            }
            else if (person.ClimbingValue == null)
            {
                UserDialogs.Instance.Alert("Climbing must be selected", "Alert", "OK");

            }
            else
            {


                // Only new entries are checked for duplicates; in update mode the employee cannot
                // change because the search bar is locked.
                if (personResult.Count > 0 && buttonSave.Text == "Save")
                {
                    // The loading dialog is disposed at the end of the using block, including the
                    // early return below, which hides it again.
                    using (UserDialogs.Instance.Loading("Please wait...", null, null, true, MaskType.Black))
                    {
                        foreach (PersonPresentModel personModel in personResult)
                        {
                            // Only entries with IsFenrario set are compared, and every entry saved
                            // from this popup sets it.
                            if (personModel.IsFenrario)
                            {
                                string persnNumberString = person.EmployeeDetails;
                                // The duplicate check compares only the text between the first "("
                                // and the next ")"; with "Name (123)" the key is "123". If there
                                // is no "(", IndexOf gives -1, so startIndex is 0 and the key runs
                                // up to the first ")", or to the end when no ")" follows.
                                int startIndex = persnNumberString.IndexOf("(") + 1;
                                int endIndex = persnNumberString.IndexOf(")", startIndex);
                                if (endIndex < 0) endIndex = persnNumberString.Length;
                                string result = persnNumberString.Substring(startIndex, endIndex - startIndex);

                                // Stored entries are parsed the same way.
                                string EmployeeString = personModel.EmployeeDetails;
                                int empStartIndex = EmployeeString.IndexOf("(") + 1;
                                int empEndIndex = EmployeeString.IndexOf(")", empStartIndex);
                                if (empEndIndex < 0) empEndIndex = EmployeeString.Length;
                                string empResult = EmployeeString.Substring(empStartIndex, empEndIndex - empStartIndex);


                                if (empResult.Equals(result))
                                {
                                    // On a match nothing is saved and the popup stays open.
                                    UserDialogs.Instance.Alert("User already added in list", "Alert", "OK");
                                    return;
                                }
                            }
                        }
                    }
                }

                // Each branch awaits the save, hands the entry to the page held in
                // DomesticRequest.obj so its list reflects it, and then closes the popup.
                if (person.PersonPresentIndexing > 0)
                {
                    await domestic.savePersonPresentData(person);
                    DomesticRequest.obj.updatePersonPresentDetails(person);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    await domestic.savePersonPresentData(person);
                    DomesticRequest.obj.updatePersonPresentDetails(person);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
        }

        void onFromPlaceTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void OnOpenFromPupup(System.Object sender, System.EventArgs e)
        {
        }

        void onToPlaceTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
        }

        void OnOpenToPupup(System.Object sender, System.EventArgs e)
        {
        }

        async void OnClosePupup(System.Object sender, System.EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Opening and closing record the same engagement constant: saved here and updated on
            // disappearing.
            UserEngagement.saveUserEngagement(UserEngagementConstent.FenrarioPersonPresent);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            UserEngagement.updateUserEngagement(UserEngagementConstent.FenrarioPersonPresent);
        }

        protected virtual Task OnAppearingAnimationEnd()
        {
            // Fades the content to half opacity over 250 ms; the disappearing counterpart returns
            // it to full opacity.
            return Content.FadeTo(0.5, 250);
        }

        protected virtual Task OnDisappearingAnimationBegin()
        {
            return Content.FadeTo(1, 250);
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true to prevent pop, return false to allow pop
            return true;
        }
        protected override bool OnBackgroundClicked()
        {
            // Tapping outside follows the base popup behaviour, unlike the back button, which is
            // blocked.
            return base.OnBackgroundClicked();

        }

        private async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The list is shown and put into the refreshing state on every text change. EndRefresh
            // at the end runs whether the search succeeds or throws.
            countryListView.IsVisible = true;
            countryListView.BeginRefresh();
            try
            {
                // The height collapses to 0 for empty text and is 200 otherwise, including one or
                // two characters that do not trigger a search yet.
                if (e.NewTextValue.Length == 0)
                {
                    searchBarStackLayoutHeight = 0;
                }
                else
                {
                    searchBarStackLayoutHeight = 200;
                }
                // The directory is queried only from three characters on, with the text
                // lower-cased. Shorter text leaves the previous results in the list.
                if (e.NewTextValue.Length >= 3)
                {
                    List<ADUser> adUser = await permitService.SearchADUser(e.NewTextValue.ToLower());
                    List<string> list = new List<string>();
                    foreach (ADUser user in adUser)
                    {
                        // Results named "Not found!" are dropped, and each kept name is cut at the
                        // first '-': "A (1)-B" becomes "A (1)", which keeps the bracketed key that
                        // the duplicate check compares.
                        if (user.MenuName != "Not found!")
                        {
                            string searchString = user.MenuName.Split('-')[0];
                            list.Add(searchString);
                        }
                    }
                    countryListView.ItemsSource = list;
                }
            }
            catch (Exception ex)
            {

                // Any failure, including one from the search call, hides the list instead of
                // showing an error.
                countryListView.IsVisible = false;
            }
            countryListView.EndRefresh();
        }

        private void ListView_OnItemTapped(Object sender, ItemTappedEventArgs e)
        {
            // The tapped name goes into the search bar and into FenrarioEmplotyeeName, which
            // submit reads. Clearing SelectedItem lets the same row be tapped again.
            string searchStr = e.Item as string;
            searchBar.Text = searchStr;
            countryListView.IsVisible = false;
            FenrarioEmplotyeeName.Text = searchStr;
            ((ListView)sender).SelectedItem = null;
        }
    }
}
