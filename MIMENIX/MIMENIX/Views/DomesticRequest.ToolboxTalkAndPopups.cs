/*
 * Runs the permit data page for one permit request: the constructor binds a view model for that
 * request, seeds a default person-present row and assigns the list templates. Checkbox and radio
 * handlers write toolbox-talk answers into the page's tbt model and work-done answers into its
 * work model, and they flip view-model flags that show or hide the isolation and hub-lock
 * sections. The save and submit handlers read the request's stored photo, isolation, hub-lock and
 * person rows from App.Database and check them against those flags before saving tbt through the
 * view model. Submit then offers to sync and may update the permit status. Each popup handler
 * points the static obj at this page before pushing its dialog.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using MIMENIX.Services;
using MIMENIX.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MIMENIX.ModelClass;
using Newtonsoft.Json;
using System.Net.Http;
using SQLite;
using MIMENIX.custom_view;
using TMS_New.Views;
using System.Threading;
using MIMENIX_Web.Model;
using MIMENIX_Web.Models;
using MIMENIX.ConstantFile;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {
        /// <summary>
        /// Static handle to a DomesticRequest page; the constructor and every popup handler set it
        /// to the current page just before a dialog is pushed.
        /// </summary>
        public static DomesticRequest obj;
        /// <summary>
        /// Key shared by every App.Database lookup in this file; it is copied from the permit in
        /// the constructor.
        /// </summary>
        int Request_ID;
        int Tbt_Image_Count;
        int Material_Image_Count;
        /// <summary>
        /// The "Demo" initializer is replaced in the constructor by the stored "DomainId"
        /// preference, which falls back to an empty string when none is stored.
        /// </summary>
        string DomainID = "Demo";
        private DomesticRequestViewModel _vm;
        /// <summary>
        /// Holds the last TBT-held answer chosen by a radio handler; both save commands overwrite
        /// it with "Yes" before copying it to tbt.TBTHeld.
        /// </summary>
        string heldTBT;
        /// <summary>
        /// TBT answers collected from the checkbox handlers; this one instance is saved again on
        /// each save or submit, so earlier choices carry over.
        /// </summary>
        private TBTModel tbt;
        /// <summary>
        /// Work-done answers collected by the dwd_* handlers, keyed to the same request as tbt.
        /// </summary>
        private WorkDoneModel work;
        public DomesticRequest(PermitTypesTable permit,bool IsEnable)
        {
            // Read before anything else so the preference value is in place for the rest of
            // construction.
            DomainID = Preferences.Get("DomainId", "");
            // The view model is built first because the handlers and GetPermitDetailsData below
            // read it through _vm.
            this.BindingContext = _vm = new DomesticRequestViewModel(permit.RequestID, IsEnable);
            obj = this;
            tbt = new TBTModel();
            work = new WorkDoneModel();

            _vm.Title = "Permit Data ";
            // Request_ID must be set before GetPermitDetailsData runs, since that method looks up
            // person rows by this field.
            Request_ID = permit.RequestID;
            tbt.RequestID = permit.RequestID;
            work.RequestID = permit.RequestID;


            // Not awaited: the call runs synchronously up to its first database await, and the
            // constructor then continues on to InitializeComponent.
            GetPermitDetailsData(permit.CreatedByUser);

            InitializeComponent();
            // Each list on the page takes its row layout from a template builder in another file
            // of this class.
            BindableLayout.SetItemTemplate(TBTPhotoList, new DataTemplate(LoadImageItemTemplate));
            BindableLayout.SetItemTemplate(MaterialPhotoList, MaterialImageTemplate());
            BindableLayout.SetItemTemplate(HUBPhotoList, CreateHubImageTemplate());
            BindableLayout.SetItemTemplate(LOTOPhotoList, new DataTemplate(LoadLotoImageTemplate));
            BindableLayout.SetItemTemplate(PersonPresentList, CreatePersonPresentItemTemplate());
            BindableLayout.SetItemTemplate(ContractorList, LoadDataTemplate());
            BindableLayout.SetItemTemplate(HubLockEmployeeList, CreateEmployeeDescriptionTemplate());
            BindableLayout.SetItemTemplate(IsolationEquipmentList, new DataTemplate(LoadEquipmentTemplate));
        }

        /// <summary>
        /// Ensures the request starts with one person-present row. If the database has none for
        /// Request_ID, it creates one with IsFenrario and Climbing set and EmployeeDetails set to
        /// the given name, then hands it to the view model. The parameter is the permit's
        /// CreatedByUser, so the permit creator becomes the first person present. Errors are only
        /// written to the console.
        /// </summary>
        public async Task GetPermitDetailsData(string EmployeName)
        {
            try
            {
                if ((await App.Database.GetSinglePersonPresentTypeAsync(Request_ID)).Count == 0)
                {
                    PersonPresentModel person = new PersonPresentModel();
                    person.RequestID = Request_ID;
                    person.IsFenrario = true;
                    person.Climbing = true;
                    person.EmployeeDetails = EmployeName;
                    _vm.savePersonPresentData(person);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        private async void OnPickPhotoButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Forwards a hub-lock employee entry to the view model.
        /// </summary>
        internal void updateHUBDetails(HUBLockEmployeeModel hub)
        {
            _vm.addHUBDetails(hub);
        }

        internal void updateTBTImageDetails(TBTPhotosModel tBTImageModel)
        {

        }

        /// <summary>
        /// Forwards an isolation equipment entry to the view model.
        /// </summary>
        internal void updateIsolationDetails(IsolationEquipmentModel isolationEquipment)
        {
            _vm.addIsolationsDetails(isolationEquipment);
        }
        void Handle_DateSelected(object sender, FocusEventArgs e)
        {

        }

        /// <summary>
        /// Forwards a person-present entry to the view model; the Non variant below does the same
        /// through addPersonPresentNonDetails.
        /// </summary>
        internal void updatePersonPresentDetails(PersonPresentModel person)
        {
            _vm.addPersonPresentDetails(person);
        }
        internal void updatePersonPresentNonDetails(PersonPresentModel person)
        {
            _vm.addPersonPresentNonDetails(person);
        }
        #region popup
        private async void OnOpenPupup(object sender, EventArgs e)
        {
            var page = new TMS_New.Views.TicketDetailPopup(true);
            obj = this;
            await PopupNavigation.PushAsync(page, true);
        }


        private async void OnOpenIsolationPupup(object sender, EventArgs e)
        {
            var page = new TMS_New.Views.IsolationDetailPopup(true, _vm.RequestId);
            obj = this;
            await PopupNavigation.PushAsync(page, true);
        }

        private async void OnOpenHubLockPupup(object sender, EventArgs e)
        {
            var page = new TMS_New.Views.HubLockDetailPopup(true, _vm.RequestId);
            obj = this;
            await PopupNavigation.PushAsync(page, true);
        }

        private async void OnOpenPersonsPupup(object sender, EventArgs e)
        {
            PersonPresentModel person = new PersonPresentModel();
            // The popup receives a fresh, empty PersonPresentModel, so it opens in add mode
            // instead of editing an existing row.
            var page = new TMS_New.Views.PersonPresentDetailPopup(true,_vm.RequestId, person);
            obj = this;
            await PopupNavigation.PushAsync(page, true);
        }
        private async void OnSubmitPermitPupup(object sender, EventArgs e)
        {
            // The submit popup opens only when every check in Validation passes; otherwise
            // Validation has already shown an alert.
            if (await Validation(_vm.RequestId))
            {
                var page = new PermitSubmitPopupPage(_vm.RequestId);
                obj = this;
                await PopupNavigation.PushAsync(page, true);
            }
        }

        /// <summary>
        /// Loads each stored list for the request and runs the checks in a fixed order. The first
        /// check that fails shows its alert and returns false, so the user sees one problem at a
        /// time. Any exception ends in false without an alert. The isolation, hub-lock and material
        /// checks require rows only when the matching view-model flag is set.
        /// </summary>
        public async Task<bool> Validation(int PermitRequestID) 
        {
            try
            {
                var permitType = await App.Database.GetSinglePermitTypeAsync(PermitRequestID);
                List<TBTModel> tbtModel = await App.Database.GetSingleTBTTypeAsync(PermitRequestID);
                List<WorkDoneModel> WorkDone = await App.Database.GetSingleDetailsWorkDoneTypeAsync(PermitRequestID);
                List<PersonPresentModel> personPresent = await App.Database.GetSinglePersonPresentTypeAsync(PermitRequestID);
                List<TBTPhotosModel> tbtPhoto = await App.Database.GetSingleTBTPhotoTypeAsync(PermitRequestID);
                List<MaterialLiftingPhotosModel> materialData = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(PermitRequestID);
                List<IsolationEquipmentModel> isolationData = await App.Database.GetSingleIsolationTypeAsync(PermitRequestID);
                List<HUBLockEmployeeModel> emp = await App.Database.GetSingleHubLockEmployeeTypeAsync(PermitRequestID);
                if (tbtModel.Count == 0 || tbtModel == null)
                {
                    UserDialogs.Instance.Alert("TBT Data can't be empty", "TBT Data", "OK");
                    return false;
                }
                if (tbtPhoto.Count < 1 || tbtPhoto == null)
                {
                    UserDialogs.Instance.Alert("Must capture one images of tool box talk photo", "TBT Images", "OK");
                    return false;
                }
                // Example: the constructor seeds one person row when none exist, so at least one
                // more must be added before this check passes.
                if (personPresent.Count < 2 || personPresent == null)
                {
                    UserDialogs.Instance.Alert("Two person present details are required", "Person Present", "OK");
                    return false;
                }
                // With HubVisible true, at least one stored hub-lock employee row is needed;
                // tbt_hub_Yes and tbt_hub_No set this flag.
                if (_vm.HubVisible && emp.Count < 1 || emp == null)
                {
                    UserDialogs.Instance.Alert("One Employe and description are required for hub lock", "Hub Lock", "OK");
                    return false;
                }
                // IsolationVisible is driven by tbt_fico and tbt_inr, so isolation rows are
                // required only after the isolation option is chosen.
                if (_vm.IsolationVisible && isolationData.Count < 1 || isolationData == null)
                {
                    UserDialogs.Instance.Alert("One Employe and description are required for Isolation", "Isolation", "OK");
                    return false;
                }
                // When TBTWinchYes is set, at least one stored material lifting photo row is
                // needed.
                if (_vm.TBTWinchYes && materialData.Count < 1 || materialData == null)
                {
                    UserDialogs.Instance.Alert("Two material lifting photo are required", "Material Lifting Photo", "OK");
                    return false;
                }

                // An empty list, or a stored row whose fields are all empty, fails the check; the
                // WorkDone[0] field tests never run on an empty list.
                if (WorkDone.Count == 0 || WorkDone == null
                    || WorkDone[0].PermitAcceptedBy == null
                    && WorkDone[0].SAPOrderNo == null
                    && WorkDone[0].WTGStopTime == null
                    && WorkDone[0].WTGStartTime == null
                    && WorkDone[0].DetailsOfWorkDone == null)
                {
                    UserDialogs.Instance.Alert("All details of work done fields are requried", "Work Done", "OK");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {

            }

            return false;
        }

        private async void OnCancelPermitPupup(object sender, EventArgs e)
        {
            // Opens the cancel popup for this request with no validation first.
            var page = new CancelPermit(_vm.RequestId);
            obj = this;
            await PopupNavigation.PushAsync(page, true);
        }
        private async void OnOpenPersonsNonPupup(object sender, EventArgs e)
        {
            var page = new TMS_New.Views.PersonPresentNonDetailPopup(true,_vm.RequestId);
            obj = this;
            await PopupNavigation.PushAsync(page, true);
        }

        private void onRemoveTicket(object sender, EventArgs e)
        {
        }


        #endregion

        /// <summary>
        /// The three TBT radio handlers record "Yes", "No" or "NA" in heldTBT.
        /// </summary>
        public void YesTBTRadioButton(Object sender, EventArgs e)
        {
            try
            {
                heldTBT = "Yes";
            }
            catch (Exception)
            {

            }
        }

        public void NoTBTRadioButton(Object sender, EventArgs e)
        {
            try
            {
                heldTBT = "No";
            }
            catch (Exception)
            {

            }
        }

        public void NATBTRadioButton(Object sender, EventArgs e)
        {
            try
            {
                heldTBT = "NA";
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The four work-status radio handlers each store "Yes" in heldTBT, the same field the TBT
        /// radios use.
        /// </summary>
        public void WorkSatisdactorityRadioButton(Object sender, EventArgs e)
        {
            try
            {
                heldTBT = "Yes";
            }
            catch (Exception)
            {

            }
        }
        public void WorkProperConditionRadioButton(Object sender, EventArgs e)
        {
            try
            {
                heldTBT = "Yes";
            }
            catch (Exception)
            {

            }
        }
        public void WorkNotfinishedRadioButton(Object sender, EventArgs e)
        {
            try
            {
                heldTBT = "Yes";
            }
            catch (Exception)
            {

            }
        }
        public void WorkSuspendedRadioButton(Object sender, EventArgs e)
        {
            try
            {
                heldTBT = "Yes";
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each tbt_* handler copies its checkbox state onto the matching tbt flag; TBTSaveCommand
        /// and TBTSubmitCommand later require at least one of these topic flags.
        /// </summary>
        public void tbt_ssra(object sender, CheckedChangedEventArgs e)
        {
            tbt.ssra = e.Value;
        }
        public void tbt_cs(object sender, CheckedChangedEventArgs e)
        {
            tbt.cs = e.Value;
        }
        public void tbt_swms(object sender, CheckedChangedEventArgs e)
        {
            tbt.swms = e.Value; ;
        }
        public void tbt_esl(object sender, CheckedChangedEventArgs e)
        {
            tbt.esl = e.Value; ;
        }
        public void tbt_sov(object sender, CheckedChangedEventArgs e)
        {
            tbt.sov = e.Value; ;
        }
        public void tbt_pir(object sender, CheckedChangedEventArgs e)
        {
            tbt.pir = e.Value; ;
        }
        public void tbt_oepl(object sender, CheckedChangedEventArgs e)
        {
            tbt.oepl = e.Value; ;
        }
        public void tbt_mh(object sender, CheckedChangedEventArgs e)
        {
            tbt.mh = e.Value; ;
        }
        public void tbt_trac(object sender, CheckedChangedEventArgs e)
        {
            tbt.trac = e.Value; ;
        }
        public void tbt_pra(object sender, CheckedChangedEventArgs e)
        {
            tbt.pra = e.Value; ;
        }
        public void tbt_hw(object sender, CheckedChangedEventArgs e)
        {
            tbt.hw = e.Value; ;
        }
        public void tbt_hk(object sender, CheckedChangedEventArgs e)
        {
            tbt.hk = e.Value; ;
        }
        /// <summary>
        /// Besides storing fico, this keeps the isolation yes/no pair opposite each other and sets
        /// IsolationVisible, which the isolation checks read. It does not change
        /// tbt.IsolationNotRequired.
        /// </summary>
        public void tbt_fico(object sender, CheckedChangedEventArgs e)
        {
            tbt.fico = e.Value;
            if(e.Value)
            {
                _vm.tbt_isolation_Yes_Checked = true;
                _vm.tbt_isolation_No_Checked = false;
                _vm.IsolationVisible = true;
            }
            else
            {
                _vm.tbt_isolation_Yes_Checked = false;
                _vm.tbt_isolation_No_Checked = true;
                _vm.IsolationVisible = false;
            }
        }

        /// <summary>
        /// Mirror of tbt_fico for the "not required" box: checking it hides the isolation section
        /// and records IsolationNotRequired, and unchecking it does the reverse. tbt.fico is left
        /// as it was.
        /// </summary>
        public void tbt_inr(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                _vm.tbt_isolation_Yes_Checked = false;
                _vm.tbt_isolation_No_Checked = true;
                _vm.IsolationVisible = false;
                tbt.IsolationNotRequired = true;
            }
            else
            {
                _vm.tbt_isolation_Yes_Checked = true;
                _vm.tbt_isolation_No_Checked = false;
                _vm.IsolationVisible = true;
                tbt.IsolationNotRequired = false;
            }
        }
        /// <summary>
        /// The four dwd_* handlers store their own flag on work. On a check they make the four
        /// view-model flags exclusive, so only the chosen status stays set. An uncheck changes only
        /// the work field, and the other work flags keep their earlier values.
        /// </summary>
        public void dwd_wsc(object sender, CheckedChangedEventArgs e)
        {
            work.WorkSatCompleted = e.Value;
            if(e.Value)
            {
                _vm.WorkSatCompleted = true;
                _vm.WorkAreaReleased = false;
                _vm.WorkNotFinished = false;
                _vm.WorkSuspended = false;
            }
       
        }
        public void dwd_wae(object sender, CheckedChangedEventArgs e)
        {
            work.WorkAreaReleased = e.Value;

            if (e.Value)
            {
                _vm.WorkSatCompleted = false;
                _vm.WorkAreaReleased = true;
                _vm.WorkNotFinished = false;
                _vm.WorkSuspended = false;
            }
        }
        public void dwd_wnf(object sender, CheckedChangedEventArgs e)
        {
            work.WorkNotFinished = e.Value;
            if (e.Value)
            {
                _vm.WorkSatCompleted = false;
                _vm.WorkAreaReleased = false;
                _vm.WorkNotFinished = true;
                _vm.WorkSuspended = false;
            }
        }
        public void dwd_ws(object sender, CheckedChangedEventArgs e)
        {
            work.WorkSuspended = e.Value;

            if (e.Value)
            {
                _vm.WorkSatCompleted = false;
                _vm.WorkAreaReleased = false;
                _vm.WorkNotFinished = false;
                _vm.WorkSuspended = true;
            }
        }

        /// <summary>
        /// Hub-lock yes box: stores HUBLock and keeps the yes/no pair and HubVisible in step, so
        /// the hub-lock row check applies only while it is checked.
        /// </summary>
        public void tbt_hub_Yes(object sender, CheckedChangedEventArgs e)
        {
            tbt.HUBLock = e.Value;
            if (e.Value)
            {
                _vm.tbt_hub_Yes_Checked = true;
                _vm.tbt_hub_No_Checked = false;
                _vm.HubVisible = true;
            }
            else
            {
                _vm.tbt_hub_Yes_Checked = false;
                _vm.tbt_hub_No_Checked = true;
                _vm.HubVisible = false;
            }
        }
        /// <summary>
        /// Hub-lock no box: checking it clears HUBLock and hides the section, and unchecking it
        /// sets both back, the reverse of tbt_hub_Yes.
        /// </summary>
        public void tbt_hub_No(object sender, CheckedChangedEventArgs e)
        {
            if(e.Value)
            {
                _vm.tbt_hub_Yes_Checked = false;
                _vm.tbt_hub_No_Checked = true;
                tbt.HUBLock = false;
                _vm.HubVisible = false;
            }
            else
            {
                _vm.tbt_hub_Yes_Checked = true;
                _vm.tbt_hub_No_Checked = false;
                tbt.HUBLock = true;
                _vm.HubVisible = true;
            }
        }
        /// <summary>
        /// Saves the TBT answers locally after the same checks TBTSubmitCommand uses. On success it
        /// sets IsTBTSubmitEnableEditing and shows a toast. Any exception, including one from the
        /// database or saveTbtData, is shown as a toast with its message.
        /// </summary>
        private async void TBTSaveCommand(object sender, EventArgs e)
        {
           
                try
                {
                    List<TBTPhotosModel> tbtPhoto = await App.Database.GetSingleTBTPhotoTypeAsync(Request_ID);
                    List<IsolationEquipmentModel> isolationData = await App.Database.GetSingleIsolationTypeAsync(Request_ID);
                    List<PersonPresentModel> person = await App.Database.GetSinglePersonPresentTypeAsync(Request_ID);
                    List<HUBLockEmployeeModel> emp = await App.Database.GetSingleHubLockEmployeeTypeAsync(Request_ID);
                    // Set before the checks, so tbt.TBTHeld is stored as "Yes" on every save that
                    // gets past them.
                    heldTBT = "Yes";
                    // The twelve topic flags are ssra through hk; fico is not among them, so
                    // ticking only the isolation box does not meet this rule.
                    if (!tbt.ssra && !tbt.cs && !tbt.swms && !tbt.esl && !tbt.sov && !tbt.pir && !tbt.oepl && !tbt.mh && !tbt.trac && !tbt.pra && !tbt.hw && !tbt.hk)
                    {
                        UserDialogs.Instance.Alert("Atleast one TBT topic coverd is required", "Alert", "OK");
                        return;
                    }
                    if (tbtPhoto.Count < 1 || tbtPhoto == null)
                    {
                        UserDialogs.Instance.Alert("Must capture one images of tool box talk photo", "TBT Images", "OK");
                        return;
                    }

                    // The isolation and hub-lock checks read the flags set by the tbt_fico/tbt_inr
                    // and hub handlers.
                    if (_vm.IsolationVisible && isolationData.Count < 1 || isolationData == null)
                    {
                        UserDialogs.Instance.Alert("One Employe and description are required for Isolation", "Isolation", "OK");
                        return;
                    }
                    
                    if (_vm.HubVisible && emp.Count < 1 || emp == null)
                    {
                        UserDialogs.Instance.Alert("One Employe and description are required for hub lock", "Hub Lock", "OK");
                        return;
                    }
            
                    // At least two person rows are needed, as in Validation.
                    if (person.Count < 2 || person == null)
                    {
                        UserDialogs.Instance.Alert("Two person present details are required", "Person Present", "OK");
                        return;
                    }

                    tbt.TBTHeld = heldTBT;
                    // OtherIssue comes straight from the comment entry's text.
                    tbt.OtherIssue = tbt_comment.Text;
                    await _vm.saveTbtData(tbt);
                    _vm.IsTBTSubmitEnableEditing = true;
                    UserDialogs.Instance.Toast(ConstantData.TBTDoneLocal, TimeSpan.FromSeconds(3));
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("TBT Save Issue : " + ex.Message, TimeSpan.FromSeconds(3));
                }


        }
        /// <summary>
        /// Same checks and local save as TBTSaveCommand. When the device is online and the user
        /// confirms, it sends the "TBT" data for the request. If the send succeeds, it reloads the
        /// permit, advances its status and writes it back. If the send fails, the user is told the
        /// data was kept locally, and offline a connection toast is shown. Cancelling the prompt
        /// leaves only the local save.
        /// </summary>
        private async void TBTSubmitCommand(object sender, EventArgs e)
        {
            try
            {
                List<TBTPhotosModel> tbtPhoto = await App.Database.GetSingleTBTPhotoTypeAsync(Request_ID);
                List<IsolationEquipmentModel> isolationData = await App.Database.GetSingleIsolationTypeAsync(Request_ID);
                List<PersonPresentModel> person = await App.Database.GetSinglePersonPresentTypeAsync(Request_ID);
                List<HUBLockEmployeeModel> emp = await App.Database.GetSingleHubLockEmployeeTypeAsync(Request_ID);
                heldTBT = "Yes";
                if (!tbt.ssra && !tbt.cs && !tbt.swms && !tbt.esl && !tbt.sov && !tbt.pir && !tbt.oepl && !tbt.mh && !tbt.trac && !tbt.pra && !tbt.hw && !tbt.hk)
                {
                    UserDialogs.Instance.Alert("Atleast one TBT topic coverd is required", "Alert", "OK");
                    return;
                }
                if (tbtPhoto.Count < 1 || tbtPhoto == null)
                {
                    UserDialogs.Instance.Alert("Must capture one images of tool box talk photo", "TBT Images", "OK");
                    return;
                }

                if (_vm.IsolationVisible && isolationData.Count < 1 || isolationData == null)
                {
                    UserDialogs.Instance.Alert("One Employe and description are required for Isolation", "Isolation", "OK");
                    return;
                }

                if (_vm.HubVisible && emp.Count < 1 || emp == null)
                {
                    UserDialogs.Instance.Alert("One Employe and description are required for hub lock", "Hub Lock", "OK");
                    return;
                }

                if (person.Count < 2 || person == null)
                {
                    UserDialogs.Instance.Alert("Two person present details are required", "Person Present", "OK");
                    return;
                }
                tbt.TBTHeld = heldTBT;
                tbt.OtherIssue = tbt_comment.Text;
                // The local save happens before any connectivity check, so the data is stored even
                // when the device is offline or the user declines to sync.
                await _vm.saveTbtData(tbt);
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (await DisplayAlert("Sync", "Do you want to sync TBT data", "Ok", "Cancel"))
                    {
                            if (await _vm.SendPermitData("TBT", Request_ID, false))
                            {
                                // ElementAt(0) throws if no permit row exists for the request;
                                // that exception ends in the catch toast.
                                PermitTypesTable permit = (await App.Database.GetSinglePermitTypeAsync(Request_ID)).ElementAt(0);
                                // A permit already at "Work Completed" keeps its status; any other
                                // status becomes "TBT Completed, Work Started" and the work-done
                                // section is shown.
                                if (!permit.Status.Equals("Work Completed"))
                                {
                                    permit.Status = "TBT Completed, Work Started";
                                    _vm.IsWorkDoneDataVisiable = true;
                                }
                                // The permit is written back whether or not its status changed.
                                await App.Database.UpdatePermitTypeAsync(permit);
                            }
                            else
                            {
                                UserDialogs.Instance.Toast(ConstantData.TBTDoneLocal, TimeSpan.FromSeconds(3));
                            }
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(ConstantData.InternrtConnectionOff, TimeSpan.FromSeconds(3));
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("TBT Save Issue : " + ex.Message, TimeSpan.FromSeconds(3));
            }
        }
    }
}
