using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MIMENIX.ModelClass;
using MIMENIX.Services.BaseApi;
using MIMENIX.Services.DomesticRequest;
using MIMENIX_Web.Model;
using MIMENIX_Web.Models;
using Xamarin.Forms;

namespace MIMENIX.ViewModel
{
    /// <summary>
    /// Each bound value is a public auto-property with an underscore name plus a wrapper property
    /// that stores it and raises PropertyChanged. Writing the underscore property directly changes
    /// the value without notifying bound views, so the methods below assign through the wrappers.
    /// </summary>
    public class DomesticRequestViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Server side of the class: photo uploads, the permit submit and the cancel call all go
        /// through this instance, which every constructor creates.
        /// </summary>
        private DomesticRequestServices domesticRequestService;
        /// <summary>
        /// Id of the permit this instance works on. GetPermitDetailsAsync and the save, add and
        /// remove methods read this field, while Validation, SendPermitData, CancelPermitData and
        /// the Get...Data loaders take an id argument instead. It is 0 until a constructor or
        /// caller assigns it.
        /// </summary>
        public int RequestId;
        /// <summary>
        /// Heading text shown until Title is assigned; only the Title wrapper below notifies the
        /// view.
        /// </summary>
        public string _Title { get; set; } = "Permtit Data";
        private PermitTypesTable permit;
        private  List<PermitTypesTable> permitTypesList;
        /// <summary>
        /// Built by the two constructors that take arguments. It calls SendPermitData with an empty
        /// remark and IsSubmit true, so the only status step it can make is "Work Completed" to
        /// "Send For Review".
        /// </summary>
        public ICommand SubmitCommand { get; set; }
        public ICommand TBTSaveCommand { get; set; }
        public ICommand WorkDoneCommand { get; set; }
        public ICommand PersonPresentCommand { get; set; }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                this.RaisePropertyChanged("Title");
            }
        }
        /// <summary>
        /// Hub lock answer as a Yes/No pair. GetData sets both members from TBTModel.HUBLock, so
        /// exactly one is true after a TBT row is loaded; before that, the No side starts true.
        /// </summary>
        public bool _tbt_hub_Yes_Checked { get; set; }
        public bool tbt_hub_Yes_Checked
        {
            get
            {
                return _tbt_hub_Yes_Checked;
            }
            set
            {
                _tbt_hub_Yes_Checked = value;
                this.RaisePropertyChanged("tbt_hub_Yes_Checked");
            }
        }
        /// <summary>
        /// Shown when the loaded permit has a non-null hazardDescription; only GetData writes it,
        /// and only ever to true.
        /// </summary>
        public bool _hazardDescriptionVisiable { get; set; }
        public bool hazardDescriptionVisiable
        {
            get
            {
                return _hazardDescriptionVisiable;
            }
            set
            {
                _hazardDescriptionVisiable = value;
                this.RaisePropertyChanged("hazardDescriptionVisiable");
            }
        }

        /// <summary>
        /// Visibility flags, all true by default. The int/bool constructor sets the TBT and
        /// material photo flags to its IsEnable argument. The load, save and remove methods set a
        /// photo kind's flag false once more than two of its photos are stored, and true for one or
        /// two.
        /// </summary>
        public bool _Tbt_photo_Visible { get; set; } = true;
        public bool _Isolation_Visible { get; set; } = true;
        public bool _Hub_Visible { get; set; } = true;
        public bool _Fenrario_Visible { get; set; } = true;
        public bool _Non_Fenrario_Visible { get; set; } = true;
        public bool _Material_Photo_Visible { get; set; } = true;
        public bool _HUB_Photo_Visible { get; set; } = true;
        public bool _LOTO_Photo_Visible { get; set; } = true;

        //for TBT heights
        public int _TBT_Photo_Height { get; set; }
        /// <summary>
        /// TBT photo list height at 40 per photo, capped at 120. One photo gives 40, two give 80,
        /// three or more give 120, and RemoveCaptureImages gives 0 when none is left.
        /// </summary>
        public int TBT_Photo_Height
        {
            get
            {
                return _TBT_Photo_Height;
            }
            set
            {
                _TBT_Photo_Height = value;
                this.RaisePropertyChanged("TBT_Photo_Height");
            }
        }
        //Isolation heights
        public int _Isolation_Height { get; set; }
        /// <summary>
        /// Isolation list height at 40 per entry, capped at 120, set from the stored entry count by
        /// GetData and addIsolationsDetails; addIsolationsDetails also gives 120 when the stored
        /// count is 0.
        /// </summary>
        public int Isolation_Height
        {
            get
            {
                return _Isolation_Height;
            }
            set
            {
                _Isolation_Height = value;
                this.RaisePropertyChanged("Isolation_Height");
            }
        }
        //HUB heights
        public int _HUb_Height { get; set; }
        /// <summary>
        /// Hub lock list height, with the same 40-per-row rule as Isolation_Height, set by GetData
        /// and addHUBDetails from the stored hub entry count.
        /// </summary>
        public int HUb_Height
        {
            get
            {
                return _HUb_Height;
            }
            set
            {
                _HUb_Height = value;
                this.RaisePropertyChanged("HUb_Height");
            }
        }

        //Fenrario heights
        public int _Fenrario_Height { get; set; }
        /// <summary>
        /// Height of the list of people with IsFenrario set, at 50 per row and capped at 150 (three
        /// rows).
        /// </summary>
        public int Fenrario_Height
        {
            get
            {
                return _Fenrario_Height;
            }
            set
            {
                _Fenrario_Height = value;
                this.RaisePropertyChanged("Fenrario_Height");
            }
        }
        //Non Fenrario heights
        public int _Non_Fenrario_Height { get; set; }
        /// <summary>
        /// Height of the list of people without IsFenrario, with the same 50-per-row rule capped at
        /// 150.
        /// </summary>
        public int Non_Fenrario_Height
        {
            get
            {
                return _Non_Fenrario_Height;
            }
            set
            {
                _Non_Fenrario_Height = value;
                this.RaisePropertyChanged("Non_Fenrario_Height");
            }
        }
        //Material heights
        public int _Material_Height { get; set; }
        /// <summary>
        /// Material photo list height at 40 per photo, capped at 120, written by GetData,
        /// saveMaterialPhotoData and RemoveMaterialLiftingCaptureImages.
        /// </summary>
        public int Material_Height
        {
            get
            {
                return _Material_Height;
            }
            set
            {
                _Material_Height = value;
                this.RaisePropertyChanged("Material_Height");
            }
        }

        //HUB Photo heights
        public int _HUB_Photo_Height { get; set; }
        /// <summary>
        /// HUB photo list height at 40 per photo, capped at 120, written by GetData,
        /// saveHUBPhotoData and RemoveHubCaptureImages.
        /// </summary>
        public int HUB_Photo_Height
        {
            get
            {
                return _HUB_Photo_Height;
            }
            set
            {
                _HUB_Photo_Height = value;
                this.RaisePropertyChanged("HUB_Photo_Height");
            }
        }
        //LOTO  heights
        public int _LOTO_Height { get; set; }
        /// <summary>
        /// LOTO photo list height at 40 per photo, capped at 120, written by GetData,
        /// saveLOTOPhotoData and RemoveLotoCaptureImages.
        /// </summary>
        public int LOTO_Height
        {
            get
            {
                return _LOTO_Height;
            }
            set
            {
                _LOTO_Height = value;
                this.RaisePropertyChanged("LOTO_Height");
            }
        }

        /// <summary>
        /// Notifying wrapper for the TBT photo flag. The int/bool constructor, GetData,
        /// saveTbtPhotoData and RemoveCaptureImages write it; it is false whenever three or more
        /// TBT photos are stored.
        /// </summary>
        public bool Tbt_photo_Visible
        {
            get
            {
                return _Tbt_photo_Visible;
            }
            set
            {
                _Tbt_photo_Visible = value;
                this.RaisePropertyChanged("Tbt_photo_Visible");
            }
        }

        public bool Isolation_Visible
        {
            get
            {
                return _Isolation_Visible;
            }
            set
            {
                _Isolation_Visible = value;
                this.RaisePropertyChanged("Isolation_Visible");
            }
        }

        public bool Hub_Visible
        {
            get
            {
                return _Hub_Visible;
            }
            set
            {
                _Hub_Visible = value;
                this.RaisePropertyChanged("Hub_Visible");
            }
        }

        public bool Fenrario_Visible
        {
            get
            {
                return _Fenrario_Visible;
            }
            set
            {
                _Fenrario_Visible = value;
                this.RaisePropertyChanged("Fenrario_Visible");
            }
        }


        public bool Non_Fenrario_Visible
        {
            get
            {
                return _Non_Fenrario_Visible;
            }
            set
            {
                _Non_Fenrario_Visible = value;
                this.RaisePropertyChanged("Non_Fenrario_Visible");
            }
        }

        public bool Material_Photo_Visible
        {
            get
            {
                return _Material_Photo_Visible;
            }
            set
            {
                _Material_Photo_Visible = value;
                this.RaisePropertyChanged("Material_Photo_Visible");
            }
        }

        public bool HUB_Photo_Visible
        {
            get
            {
                return _HUB_Photo_Visible;
            }
            set
            {
                _HUB_Photo_Visible = value;
                this.RaisePropertyChanged("HUB_Photo_Visible");
            }
        }

        public bool LOTO_Photo_Visible
        {
            get
            {
                return _LOTO_Photo_Visible;
            }
            set
            {
                _LOTO_Photo_Visible = value;
                this.RaisePropertyChanged("LOTO_Photo_Visible");
            }
        }

        /// <summary>
        /// Starts true so the hub lock "No" option shows as selected before any TBT row is loaded,
        /// matching the Yes side starting false.
        /// </summary>
        public bool _tbt_hub_No_Checked { get; set; } = true;
        public bool tbt_hub_No_Checked
        {
            get
            {
                return _tbt_hub_No_Checked;
            }
            set
            {
                _tbt_hub_No_Checked = value;
                this.RaisePropertyChanged("tbt_hub_No_Checked");
            }
        }
        /// <summary>
        /// Isolation pair. GetData sets Yes whenever IsolationNotRequired is not true, so a null or
        /// false value selects Yes and only true selects No.
        /// </summary>
        public bool _tbt_isolation_Yes_Checked { get; set; }
        public bool tbt_isolation_Yes_Checked
        {
            get
            {
                return _tbt_isolation_Yes_Checked;
            }
            set
            {
                _tbt_isolation_Yes_Checked = value;
                this.RaisePropertyChanged("tbt_isolation_Yes_Checked");
            }
        }
        /// <summary>
        /// The No side starts true, like the hub pair, until GetData loads a TBT row.
        /// </summary>
        public bool _tbt_isolation_No_Checked { get; set; } = true;
        public bool tbt_isolation_No_Checked
        {
            get
            {
                return _tbt_isolation_No_Checked;
            }
            set
            {
                _tbt_isolation_No_Checked = value;
                this.RaisePropertyChanged("tbt_isolation_No_Checked");
            }
        }
        /// <summary>
        /// True only when the permit's WinchOperation is "Yes". GetData sets it in the same branch
        /// as TBTWinchYes and clears it for "No" and every other value.
        /// </summary>
        public bool _WinchVisible { get; set; }
        public bool WinchVisible
        {
            get
            {
                return _WinchVisible;
            }
            set
            {
                _WinchVisible = value;
                this.RaisePropertyChanged("WinchVisible");
            }
        }
        public bool _IsolationVisible { get; set; }
        public bool IsolationVisible
        {
            get
            {
                return _IsolationVisible;
            }
            set
            {
                _IsolationVisible = value;
                this.RaisePropertyChanged("IsolationVisible");
            }
        }
        /// <summary>
        /// One of four work-done outcome flags. GetData sets all four together from the first
        /// work-done row, testing WorkSatCompleted, WorkAreaReleased, WorkNotFinished and
        /// WorkSuspended in that order, so the first true one wins and the other three become
        /// false.
        /// </summary>
        public bool _WorkSatCompleted { get; set; }
        public bool WorkSatCompleted
        {
            get
            {
                return _WorkSatCompleted;
            }
            set
            {
                _WorkSatCompleted = value;
                this.RaisePropertyChanged("WorkSatCompleted");
            }
        }
        public bool _WorkAreaReleased { get; set; }
        public bool WorkAreaReleased
        {
            get
            {
                return _WorkAreaReleased;
            }
            set
            {
                _WorkAreaReleased = value;
                this.RaisePropertyChanged("WorkAreaReleased");
            }
        }
        public bool _WorkNotFinished { get; set; }
        public bool WorkNotFinished
        {
            get
            {
                return _WorkNotFinished;
            }
            set
            {
                _WorkNotFinished = value;
                this.RaisePropertyChanged("WorkNotFinished");
            }
        }
        public bool _WorkSuspended { get; set; }
        public bool WorkSuspended
        {
            get
            {
                return _WorkSuspended;
            }
            set
            {
                _WorkSuspended = value;
                this.RaisePropertyChanged("WorkSuspended");
            }
        }
        public bool _HubVisible { get; set; }
        public bool HubVisible
        {
            get
            {
                return _HubVisible;
            }
            set
            {
                _HubVisible = value;
                this.RaisePropertyChanged("HubVisible");
            }
        }
        /// <summary>
        /// Starts true and is replaced by IsEnable in the int/bool constructor. GetData reads it in
        /// the "Work Completed" case to decide whether the final submit is shown.
        /// </summary>
        public bool _IsEnableEditing { get; set; } = true;
        public bool IsEnableEditing
        {
            get
            {
                return _IsEnableEditing;
            }
            set
            {
                _IsEnableEditing = value;
                this.RaisePropertyChanged("IsEnableEditing");
            }
        }

        /// <summary>
        /// The backing name differs from its wrapper; bindings and notifications use
        /// IsTBTSubmitEnableEditing. GetData sets it true for "TBT Completed, Work Started" and
        /// "Work Completed", and false for closed, cancelled or sent-for-review permits.
        /// </summary>
        public bool _IsTBTEnableEditing { get; set; }
        public bool IsTBTSubmitEnableEditing
        {
            get { return _IsTBTEnableEditing; }
            set
            {
                _IsTBTEnableEditing = value;
                this.RaisePropertyChanged("IsTBTSubmitEnableEditing");
            }
        }

        /// <summary>
        /// Backs IsWorkDoneSubmitEnableEditing. GetData sets it true for "Work Completed", and for
        /// "TBT Completed, Work Started" once a work-done row exists; it sets it false for closed,
        /// cancelled or sent-for-review permits.
        /// </summary>
        public bool _IsWorkDoneEnableEditing { get; set; }
        public bool IsWorkDoneSubmitEnableEditing
        {
            get
            {
                return _IsWorkDoneEnableEditing;
            }
            set
            {
                _IsWorkDoneEnableEditing = value;
                this.RaisePropertyChanged("IsWorkDoneSubmitEnableEditing");
            }
        }
        /// <summary>
        /// Starts true, then takes IsEnable in the int/bool constructor. GetData sets it true for
        /// the three working statuses and false for "Permit Closed", "Permit Cancelled" and "Send
        /// For Review".
        /// </summary>
        public bool _IsSuspendvisible { get; set; } = true;
        public bool IsSuspendvisible
        {
            get
            {
                return _IsSuspendvisible;
            }
            set
            {
                _IsSuspendvisible = value;
                this.RaisePropertyChanged("IsSuspendvisible");
            }
        }

        public bool _IsSubmitEnable { get; set; } = true;
        public bool IsSubmitEnable
        {
            get
            {
                return _IsSubmitEnable;
            }
            set
            {
                _IsSubmitEnable = value;
                this.RaisePropertyChanged("IsSubmitEnable");
            }
        }
        /// <summary>
        /// Set true by GetData for every status it recognises, from "Permit Issued To Conduct TBT"
        /// onward; an unrecognised status leaves it false on a new instance.
        /// </summary>
        public bool _IsTBtDataVisiable { get; set; }
        public bool IsTBtDataVisiable
        {
            get
            {
                return _IsTBtDataVisiable;
            }
            set
            {
                _IsTBtDataVisiable = value;
                this.RaisePropertyChanged("IsTBtDataVisiable");
            }
        }

        /// <summary>
        /// Set true by GetData from "TBT Completed, Work Started" onward, including the closed,
        /// cancelled and sent-for-review statuses.
        /// </summary>
        public bool _IsWorkDoneDataVisiable { get; set; }
        public bool IsWorkDoneDataVisiable
        {
            get
            {
                return _IsWorkDoneDataVisiable;
            }
            set
            {
                _IsWorkDoneDataVisiable = value;
                this.RaisePropertyChanged("IsWorkDoneDataVisiable");
            }
        }
        /// <summary>
        /// GetData shows it only for "Work Completed" while editing is enabled, and hides it for
        /// closed, cancelled or sent-for-review permits. SendPermitData also sets it true after a
        /// successful send.
        /// </summary>
        public bool _IsSubmitVisiable { get; set; }
        public bool IsSubmitVisiable
        {
            get
            {
                return _IsSubmitVisiable;
            }
            set
            {
                _IsSubmitVisiable = value;
                this.RaisePropertyChanged("IsSubmitVisiable");
            }
        }
        /// <summary>
        /// FRPLadder trio. GetData sets one of the three true from FRPLadder: "Yes" sets Yes, "No"
        /// sets No, and any other value sets NA. The other two are not cleared.
        /// </summary>
        public bool _permitProperYes { get; set; }
        public bool PermitProperYes
        {
            get
            {
                return _permitProperYes;
            }
            set
            {
                _permitProperYes = value;
                this.RaisePropertyChanged("PermitProperYes");
            }
        }

        public bool _permitProperNo { get; set; }
        public bool PermitProperNo
        {
            get
            {
                return _permitProperNo;
            }
            set
            {
                _permitProperNo = value;
                this.RaisePropertyChanged("PermitProperNo");
            }
        }
        public bool _permitProperNA { get; set; }
        public bool PermitProperNA
        {
            get
            {
                return _permitProperNA;
            }
            set
            {
                _permitProperNA = value;
                this.RaisePropertyChanged("PermitProperNA");
            }
        }

        /// <summary>
        /// TBTHeld trio, filled by GetData from the first TBT row with the same Yes / No /
        /// other-to-NA mapping.
        /// </summary>
        public bool _TBTHeldYes { get; set; }
        public bool TBTHeldYes
        {
            get
            {
                return _TBTHeldYes;
            }
            set
            {
                _TBTHeldYes = value;
                this.RaisePropertyChanged("TBTHeldYes");
            }
        }

        /// <summary>
        /// Appends one hub lock entry to the bound list. It copies the current
        /// HUBLockEmployeeTypeModel, sets HUb_Height from the count of entries stored for
        /// RequestId, adds the passed person and swaps in a new collection, which raises a single
        /// PropertyChanged. Because the height comes from storage, saveHubData should finish first;
        /// for example, two stored entries give 80. As async void it cannot be awaited, and its
        /// exceptions reach no caller.
        /// </summary>
        internal async void addHUBDetails(HUBLockEmployeeModel person)
        {
            List<HUBLockEmployeeModel> hubLockEmployees = new List<HUBLockEmployeeModel>();
            foreach (HUBLockEmployeeModel item in HUBLockEmployeeTypeModel)
            {
                hubLockEmployees.Add(item);
            }

            List<HUBLockEmployeeModel> storedHubLockEmployees = await App.Database.GetSingleHubLockEmployeeTypeAsync(RequestId);
            // A stored count of 1 gives 40 and 2 gives 80; every other count, 0 included, gives
            // 120.
            if (storedHubLockEmployees.Count == 1)
            {
                HUb_Height = 40; // 40 height is per row
            }
            else if (storedHubLockEmployees.Count == 2)
            {
                HUb_Height = 80;
            }
            else
            {
                HUb_Height = 120;
            }
            // The new entry is added to the in-memory copy rather than read back from storage, so
            // it appears without the list being re-read.
            hubLockEmployees.Add(person);
            HUBLockEmployeeTypeModel = new ObservableCollection<HUBLockEmployeeModel>(hubLockEmployees);
        }
        public bool _TBTHeldNo { get; set; }
        public bool TBTHeldNo
        {
            get
            {
                return _TBTHeldNo;
            }
            set
            {
                _TBTHeldNo = value;
                this.RaisePropertyChanged("TBTHeldNo");
            }
        }

        /// <summary>
        /// Rebuilds the list from storage and ignores the person passed in. Only people with
        /// IsFenrario set are kept.
        /// </summary>
        internal async void addPersonPresentDetails(PersonPresentModel person)
        {
            // Only stored rows appear, so savePersonPresentData must finish before this runs for a
            // newly added person to show.
            List<PersonPresentModel> personPresentModels = new List<PersonPresentModel>();
            List<PersonPresentModel> person_present = await App.Database.GetSinglePersonPresentTypeAsync(RequestId);
            foreach (PersonPresentModel item in person_present)
            {
                if (item.IsFenrario == true)
                {
                    if (item.Climbing == true)
                    {
                        // ClimbingValue is the display text: Climbing true gives "Yes", and
                        // anything else gives "No".
                        item.ClimbingValue = "Yes";
                    }
                    else
                    {
                        item.ClimbingValue = "No";
                    }
                    personPresentModels.Add(item);
                }
            }
            // Counts the people of this kind, at 50 per row, capped at 150.
            if (personPresentModels.Count == 1)
            {
                // When no matching person is stored, the count falls to the else branch and the
                // height is 150.
                Fenrario_Height = 50; // 50 height is per row
            }
            else if (personPresentModels.Count == 2)
            {
                Fenrario_Height = 50 * 2;
            }
            else
            {
                Fenrario_Height = 50 * 3;
            }
            // A new collection replaces the old one, so the view rebinds once through
            // PropertyChanged instead of receiving one change per item.
            PersonPresentTypeModel = new ObservableCollection<PersonPresentModel>(personPresentModels);
        }

        /// <summary>
        /// Counterpart for people without IsFenrario, with the height of their own rows.
        /// </summary>
        internal async void addPersonPresentNonDetails(PersonPresentModel person)
        {
            // Same rebuild as addPersonPresentDetails, but it keeps people whose IsFenrario is
            // false. As there, the argument is not read, so the person has to be saved first.
            List<PersonPresentModel> personPresentModels = new List<PersonPresentModel>();
            List<PersonPresentModel> person_present = await App.Database.GetSinglePersonPresentTypeAsync(RequestId);
            foreach (PersonPresentModel item in person_present)
            {
                if (item.IsFenrario == false)
                {
                    if (item.Climbing == true)
                    {
                        item.ClimbingValue = "Yes";
                    }
                    else
                    {
                        item.ClimbingValue = "No";
                    }
                    personPresentModels.Add(item);
                }
            }

            // Counts of 1 and 2 give 50 and 100; 0, or three and more, give 150.
            if (personPresentModels.Count == 1)
            {
                Non_Fenrario_Height = 50; // 50 height is per row
            }
            else if (personPresentModels.Count == 2)
            {
                Non_Fenrario_Height = 50 * 2; // 50 height is per row
            }
            else
            {
                Non_Fenrario_Height = 50 * 3; // 50 height is per row
            }
            PersonPresentNonFenrarioTypeModel = new ObservableCollection<PersonPresentModel>(personPresentModels);
        }


        /// <summary>
        /// Same pattern as addHUBDetails for isolation entries. The height comes from the stored
        /// count (1 gives 40, 2 gives 80, otherwise 120), then the passed entry is appended to a
        /// copy of IsolationTypeModel and a new collection is set. Save it with saveIsolationData
        /// first so the stored count includes it. Being public async void, it cannot be awaited.
        /// </summary>
        public async void addIsolationsDetails(IsolationEquipmentModel isolationEquipment)
        {
            List<IsolationEquipmentModel> isolationEquipmentModels = new List<IsolationEquipmentModel>();
            foreach (IsolationEquipmentModel item in IsolationTypeModel)
            {
                isolationEquipmentModels.Add(item);
            }
            List<IsolationEquipmentModel> loto = await App.Database.GetSingleIsolationTypeAsync(RequestId);
            if (loto.Count == 1)
            {
                Isolation_Height = 40; // 40 height is per row
            }
            else if (loto.Count == 2)
            {
                Isolation_Height = 80;
            }
            else
            {
                Isolation_Height = 120;
            }
            isolationEquipmentModels.Add(isolationEquipment);
            IsolationTypeModel = new ObservableCollection<IsolationEquipmentModel>(isolationEquipmentModels);
        }
        public bool _TBTHeldNA { get; set; }
        public bool TBTHeldNA
        {
            get
            {
                return _TBTHeldNA;
            }
            set
            {
                _TBTHeldNA = value;
                this.RaisePropertyChanged("TBTHeldNA");
            }
        }
        public bool _TBTWinchYes { get; set; }
        public bool TBTWinchYes
        {
            get
            {
                return _TBTWinchYes;
            }
            set
            {
                _TBTWinchYes = value;
                this.RaisePropertyChanged("TBTWinchYes");
            }
        }
        /// <summary>
        /// Work-done start and stop pickers. GetData fills both from the work-done row's
        /// WTGStartTime and WTGStopTime, or with DateTime.Now when no work-done row exists.
        /// </summary>
        public DateTime _StartTime { get; set; }
        public DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                _StartTime = value;
                RaisePropertyChanged("StartTime");
            }
        }
        public DateTime _StopTime { get; set; }

        public DateTime StopTime
        {
            get { return _StopTime; }
            set
            {
                _StopTime = value;
                RaisePropertyChanged("StopTime");
            }
        }
        public bool _TBTWinchNo { get; set; }
        public bool TBTWinchNo
        {
            get
            {
                return _TBTWinchNo;
            }
            set
            {
                _TBTWinchNo = value;
                this.RaisePropertyChanged("TBTWinchNo");
            }
        }
        public bool _TBTWinchNA { get; set; }
        public bool TBTWinchNA
        {
            get
            {
                return _TBTWinchNA;
            }
            set
            {
                _TBTWinchNA = value;
                this.RaisePropertyChanged("TBTWinchNA");
            }
        }
        public bool _ToolBAGYes { get; set; }
        public bool ToolBAGYes
        {
            get
            {
                return _ToolBAGYes;
            }
            set
            {
                _ToolBAGYes = value;
                this.RaisePropertyChanged("ToolBAGYes");
            }
        }
        public bool _ToolBAGNo { get; set; }
        public bool ToolBAGNo
        {
            get
            {
                return _ToolBAGNo;
            }
            set
            {
                _ToolBAGNo = value;
                this.RaisePropertyChanged("ToolBAGNo");
            }
        }
        public bool _ToolBAGNA { get; set; }
        public bool ToolBAGNA
        {
            get
            {
                return _ToolBAGNA;
            }
            set
            {
                _ToolBAGNA = value;
                this.RaisePropertyChanged("ToolBAGNA");
            }
        }
        public bool _TBTUnderYes { get; set; }
        public bool TBTUnderYes
        {
            get
            {
                return _TBTUnderYes;
            }
            set
            {
                _TBTUnderYes = value;
                this.RaisePropertyChanged("TBTUnderYes");
            }
        }
        public bool _TBTUnderNo { get; set; }
        public bool TBTUnderNo
        {
            get
            {
                return _TBTUnderNo;
            }
            set
            {
                _TBTUnderNo = value;
                this.RaisePropertyChanged("TBTUnderNo");
            }
        }
        public bool _TBTUnderNA { get; set; }
        public bool TBTUnderNA
        {
            get
            {
                return _TBTUnderNA;
            }
            set
            {
                _TBTUnderNA = value;
                this.RaisePropertyChanged("TBTUnderNA");
            }
        }

        /// <summary>
        /// The first stored permit row for RequestId. GetPermitDetailsAsync assigns it at the end
        /// of the permit block, after RequestedTime is reformatted and the expiry fields are
        /// filled.
        /// </summary>
        public PermitTypesTable _permitTypeModel { get; set; }
        public PermitTypesTable PermitTypeModel
        {
            get
            {
                return _permitTypeModel;
            }
            set
            {
                _permitTypeModel = value;
                this.RaisePropertyChanged("PermitTypeModel");
            }
        }
        /// <summary>
        /// First TBT row for RequestId, set by GetPermitDetailsAsync when one exists and left
        /// unchanged when none does.
        /// </summary>
        public TBTModel _TBTModel { get; set; }
        public TBTModel TBTTypeModel
        {
            get
            {
                return _TBTModel;
            }
            set
            {
                _TBTModel = value;
                this.RaisePropertyChanged("TBTTypeModel");
            }
        }
        /// <summary>
        /// Lazy: the getter creates an empty collection on first read, so the first read never
        /// returns null and GetPermitDetailsAsync can call Clear on it. The setter swaps in a whole
        /// new collection and notifies; the other lazy collections below follow the same rule.
        /// </summary>
        public ObservableCollection<TBTPhotosModel> _TBTPhotosTypeModel { get; set; }
        public ObservableCollection<TBTPhotosModel> TBTPhotosTypeModel
        {
            get
            {
                return _TBTPhotosTypeModel ?? (_TBTPhotosTypeModel = new ObservableCollection<TBTPhotosModel>());
            }
            set
            {
                _TBTPhotosTypeModel = value;
                this.RaisePropertyChanged("TBTPhotosTypeModel");
            }
        }
        public ObservableCollection<MaterialLiftingPhotosModel> _MaterialPhotosTypeModel { get; set; }
        public ObservableCollection<MaterialLiftingPhotosModel> MaterialPhotosTypeModel
        {
            get
            {
                return _MaterialPhotosTypeModel ?? (_MaterialPhotosTypeModel = new ObservableCollection<MaterialLiftingPhotosModel>());
            }
            set
            {
                _MaterialPhotosTypeModel = value;
                this.RaisePropertyChanged("MaterialPhotosTypeModel");
            }
        }
        public ObservableCollection<HUBPhotosModel> _HUBPhotosModelTypeModel { get; set; }
        public ObservableCollection<HUBPhotosModel> HUBPhotosModelTypeModel
        {
            get
            {
                return _HUBPhotosModelTypeModel ?? (_HUBPhotosModelTypeModel = new ObservableCollection<HUBPhotosModel>());
            }
            set
            {
                _HUBPhotosModelTypeModel = value;
                this.RaisePropertyChanged("HUBPhotosModelTypeModel");
            }
        }
        public ObservableCollection<LOTOPhotosModel> _LOTOPhotosModelTypeModel { get; set; }
        public ObservableCollection<LOTOPhotosModel> LOTOPhotosModelTypeModel
        {
            get
            {
                return _LOTOPhotosModelTypeModel ?? (_LOTOPhotosModelTypeModel = new ObservableCollection<LOTOPhotosModel>());
            }
            set
            {
                _LOTOPhotosModelTypeModel = value;
                this.RaisePropertyChanged("LOTOPhotosModelTypeModel");
            }
        }
        /// <summary>
        /// Not lazy: null on a new instance until GetPermitDetailsAsync finds a work-done row.
        /// </summary>
        public WorkDoneModel _WorkDoneTypeModel { get; set; }
        public WorkDoneModel WorkDoneTypeModel
        {
            get
            {
                return _WorkDoneTypeModel;

            }
            set
            {
                _WorkDoneTypeModel = value;
                this.RaisePropertyChanged("WorkDoneTypeModel");
            }
        }

        /// <summary>
        /// Persons with IsFenrario true; ClimbingValue is set on each item before it is added by
        /// the load and rebuild methods.
        /// </summary>
        public ObservableCollection<PersonPresentModel> _PersonPresentTypeModel { get; set; }
        public ObservableCollection<PersonPresentModel> PersonPresentTypeModel
        {
            get
            {
                return _PersonPresentTypeModel ?? (_PersonPresentTypeModel = new ObservableCollection<PersonPresentModel>());
            }
            set
            {
                _PersonPresentTypeModel = value;
                this.RaisePropertyChanged("PersonPresentTypeModel");
            }
        }

        /// <summary>
        /// Persons whose IsFenrario is not true, as GetPermitDetailsAsync splits them; the add and
        /// remove rebuilds keep rows whose IsFenrario is false.
        /// </summary>
        public ObservableCollection<PersonPresentModel> _PersonPresentNonFenrarioTypeModel { get; set; }
        public ObservableCollection<PersonPresentModel> PersonPresentNonFenrarioTypeModel
        {
            get
            {
                return _PersonPresentNonFenrarioTypeModel ?? (_PersonPresentNonFenrarioTypeModel = new ObservableCollection<PersonPresentModel>());
            }
            set
            {
                _PersonPresentNonFenrarioTypeModel = value;
                this.RaisePropertyChanged("PersonPresentNonFenrarioTypeModel");
            }
        }

        public MaterialLiftingPhotosModel _MaterialLiftingPhotosTypeModel { get; set; }
        public MaterialLiftingPhotosModel MaterialLiftingPhotosTypeModel
        {
            get
            {
                return _MaterialLiftingPhotosTypeModel;
            }
            set
            {
                _MaterialLiftingPhotosTypeModel = value;
                this.RaisePropertyChanged("MaterialLiftingPhotosTypeModel");
            }
        }
        /// <summary>
        /// Hub lock entries for RequestId, refilled by GetPermitDetailsAsync and GetHubDataData and
        /// extended by addHUBDetails.
        /// </summary>
        public ObservableCollection<HUBLockEmployeeModel> _HUBLockEmployeeTypeModel { get; set; }
        public ObservableCollection<HUBLockEmployeeModel> HUBLockEmployeeTypeModel
        {
            get
            {
                return _HUBLockEmployeeTypeModel ?? (_HUBLockEmployeeTypeModel = new ObservableCollection<HUBLockEmployeeModel>());
            }
            set
            {
                _HUBLockEmployeeTypeModel = value;
                this.RaisePropertyChanged("HUBLockEmployeeTypeModel");
            }
        }
        /// <summary>
        /// Isolation entries for RequestId, refilled by GetPermitDetailsAsync and GetIslationData
        /// and extended by addIsolationsDetails.
        /// </summary>
        public ObservableCollection<IsolationEquipmentModel> _IsolationTypeModel { get; set; }
        public ObservableCollection<IsolationEquipmentModel> IsolationTypeModel
        {
            get
            {
                return _IsolationTypeModel ?? (_IsolationTypeModel = new ObservableCollection<IsolationEquipmentModel>());
            }
            set
            {
                _IsolationTypeModel = value;
                this.RaisePropertyChanged("IsolationTypeModel");
            }
        }



        /// <summary>
        /// Raised by RaisePropertyChanged with the wrapper property's name; Xamarin.Forms bindings
        /// subscribe here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Main constructor. IsEnable sets editing, the suspend option and the TBT and material
        /// photo flags. RequestId is stored before GetData runs because the load reads the field.
        /// GetData is async void and not awaited, so the constructor returns while the load is
        /// still running, and the properties fill in later through change notifications.
        /// </summary>
        public DomesticRequestViewModel(int RequestID, bool IsEnable)
        {
            permit = new PermitTypesTable();
            IsEnableEditing = IsEnable;
            IsSuspendvisible = IsEnable;
            Tbt_photo_Visible = IsEnable;
            Material_Photo_Visible = IsEnable;
            domesticRequestService = new DomesticRequestServices();
            RequestId = RequestID;
            // The command discards SendPermitData's result; failures are reported only by that
            // method's own alerts and toasts.
            SubmitCommand = new Command(async () =>
            {
                await this.SendPermitData("", RequestId, true);
            });
            this.GetData(RequestID);
        }
        public DomesticRequestViewModel(ContentPage context)
        {
            permit = new PermitTypesTable();
            domesticRequestService = new DomesticRequestServices();
            SubmitCommand = new Command(async () =>
            {
                await this.SendPermitData("", RequestId, true);
            });
            this.GetData(RequestId);
        }
        /// <summary>
        /// Creates only the service. RequestId stays 0 and nothing is loaded until a caller sets
        /// RequestId and calls GetData.
        /// </summary>
        public DomesticRequestViewModel()
        {
            domesticRequestService = new DomesticRequestServices();
        }
        /// <summary>
        /// Loads for the RequestId field, not for its argument, so the field must already hold the
        /// wanted id. As async void it returns to the caller at the first await; errors during the
        /// load are caught and logged inside GetPermitDetailsAsync.
        /// </summary>
        public async void GetData(int RequestId)
        {
            await this.GetPermitDetailsAsync();
        }
        /// <summary>
        /// Reloads every bound value for RequestId inside a loading dialog, which the using block
        /// closes on every exit. All ten tables are read first, then the eight collections are
        /// cleared and refilled, so repeated calls do not duplicate rows. It always returns null;
        /// the loaded permit is exposed through PermitTypeModel instead. An exception outside the
        /// inner try blocks is written to the console and ends the load, leaving the values set so
        /// far in place.
        /// </summary>
        public async Task<PermitTypesTable> GetPermitDetailsAsync()
        {
            using (UserDialogs.Instance.Loading("Loading Data"))
            {
                try
                {
                    List<PermitTypesTable> PermitData = await App.Database.GetSinglePermitTypeAsync(RequestId);
                    List<TBTModel> TbtData = await App.Database.GetSingleTBTTypeAsync(RequestId);
                    List<TBTPhotosModel> TbtPhotoData = await App.Database.GetSingleTBTPhotoTypeAsync(RequestId);
                    List<WorkDoneModel> WorkDoneData = await App.Database.GetSingleDetailsWorkDoneTypeAsync(RequestId);
                    List<PersonPresentModel> PersonPresentData = await App.Database.GetSinglePersonPresentTypeAsync(RequestId);
                    List<IsolationEquipmentModel> IsolationData = await App.Database.GetSingleIsolationTypeAsync(RequestId);
                    List<HUBLockEmployeeModel> HubData = await App.Database.GetSingleHubLockEmployeeTypeAsync(RequestId);
                    List<MaterialLiftingPhotosModel> MaterialData = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(RequestId);
                    List<HUBPhotosModel> HubPhotoData = await App.Database.GetSingleHUBPhotoTypeAsync(RequestId);
                    List<LOTOPhotosModel> LotoPhotoData = await App.Database.GetSingleLOTOPhotoTypeAsync(RequestId);
                    // Clearing comes after all the reads, so a failing read leaves the old lists
                    // shown rather than empty ones.
                    TBTPhotosTypeModel.Clear();
                    MaterialPhotosTypeModel.Clear();
                    PersonPresentNonFenrarioTypeModel.Clear();
                    PersonPresentTypeModel.Clear();
                    IsolationTypeModel.Clear();
                    HUBLockEmployeeTypeModel.Clear();
                    HUBPhotosModelTypeModel.Clear();
                    LOTOPhotosModelTypeModel.Clear();

                    if (PermitData.Count > 0)
                    {
                        // RequestedTime on the loaded row is replaced by a "dd-MM-yyyy HH:mm"
                        // display string. Convert.ToDateTime parses with the current culture and
                        // throws on text it cannot read, which the outer catch turns into an
                        // aborted load.
                        DateTime requestedTime = Convert.ToDateTime(PermitData[0].RequestedTime);
                        string time = requestedTime.ToString("HH:mm");
                        DateTime requestedDate = Convert.ToDateTime(PermitData[0].RequestedDate);
                        string day = requestedTime.ToString("dd-MM-yyyy");
                        PermitData[0].RequestedTime = day + " " + time;
                        if (PermitData[0].hazardDescription != null)
                        {
                            hazardDescriptionVisiable = true;

                        }

                        // Each of these string fields maps to a trio: "Yes", "No", and anything
                        // else to NA. A null field makes Equals throw, which ends the load in the
                        // outer catch.
                        if (PermitData[0].FRPLadder.Equals("Yes"))
                        {
                            PermitProperYes = true;
                        }
                        else if (PermitData[0].FRPLadder.Equals("No"))
                        {
                            PermitProperNo = true;
                        }
                        else
                        {
                            PermitProperNA = true;
                        }
                        // Winch "Yes" also shows the winch section, and Validation then requires
                        // at least one material lifting photo through TBTWinchYes.
                        if (PermitData[0].WinchOperation.Equals("Yes"))
                        {
                            TBTWinchYes = true;
                            WinchVisible = true;
                        }
                        else if (PermitData[0].WinchOperation.Equals("No"))
                        {
                            TBTWinchNo = true;
                            WinchVisible = false;
                        }
                        else
                        {
                            TBTWinchNA = true;
                            WinchVisible = false;
                        }
                        if (PermitData[0].ToolBagAvl.Equals("Yes"))
                        {
                            ToolBAGYes = true;
                        }
                        else if (PermitData[0].ToolBagAvl.Equals("No"))
                        {
                            ToolBAGNo = true;
                        }
                        else
                        {
                            ToolBAGNA = true;
                        }
                        if (PermitData[0].OverHeadCables.Equals("Yes"))
                        {
                            TBTUnderYes = true;
                        }
                        else if (PermitData[0].OverHeadCables.Equals("No"))
                        {
                            TBTUnderNo = true;
                        }
                        else
                        {
                            TBTUnderNA = true;
                        }
                        // Status decides which sections and submit options appear. "Permit Issued
                        // To Conduct TBT" shows the TBT section and suspend. "TBT Completed, Work
                        // Started" adds the work-done section and enables the TBT submit. "Work
                        // Completed" enables both submits and, while editing is enabled, the final
                        // submit. Closed, cancelled or sent-for-review permits show both sections
                        // with both submits disabled and suspend hidden. Any other status changes
                        // none of these flags.
                        if (PermitData[0].Status.Equals("Permit Issued To Conduct TBT"))
                        {
                            IsTBtDataVisiable = true;
                            IsSuspendvisible = true;

                        }
                        else if (PermitData[0].Status.Equals("TBT Completed, Work Started"))
                        {
                            IsTBtDataVisiable = true;
                            IsWorkDoneDataVisiable = true;
                            IsSuspendvisible = true;
                            IsTBTSubmitEnableEditing = true;
                        }
                        else if (PermitData[0].Status.Equals("Work Completed"))
                        {
                            IsTBtDataVisiable = true;
                            IsWorkDoneDataVisiable = true;
                            // The final submit appears here only when this instance was created
                            // with editing enabled.
                            if (IsEnableEditing)
                            {
                                IsSubmitVisiable = true;
                            }
                            else
                            {
                                IsSubmitVisiable = false;
                            }
                            IsSuspendvisible = true;
                            IsTBTSubmitEnableEditing = true;
                            IsWorkDoneSubmitEnableEditing = true;
                        }
                        else if (PermitData[0].Status.Equals("Permit Closed") || PermitData[0].Status.Equals("Permit Cancelled") || PermitData[0].Status.Equals("Send For Review"))
                        {
                            IsSubmitVisiable = false;
                            IsSuspendvisible = false;
                            IsTBtDataVisiable = true;
                            IsWorkDoneDataVisiable = true;
                            IsTBTSubmitEnableEditing = false;
                            IsWorkDoneSubmitEnableEditing = false;
                        }
                        // The two expiry strings are built before parsing, so they are kept even
                        // if parsing fails. Both parses need exactly "dd-MM-yyyy HH:mm" with the
                        // invariant culture; a date or time in another shape throws, the empty
                        // catch swallows it, and the DateTime fields keep what they held.
                        try
                        {
                            CultureInfo culture = CultureInfo.InvariantCulture;
                            PermitData[0].PermitExpiryStartDateTimeString = PermitData[0].PermitStartDate + " " + PermitData[0].PermitStartTime;
                            PermitData[0].PermitExpiryEndDateTimeString = PermitData[0].PermitExpiryDate + " " + PermitData[0].PermitExpiryTime;
                            PermitData[0].PermitStartDateTime =
                            DateTime.ParseExact(PermitData[0].PermitStartDate + " " + PermitData[0].PermitStartTime, "dd-MM-yyyy HH:mm", culture);
                            PermitData[0].PermitExpiryStartDateTime =
                            DateTime.ParseExact(PermitData[0].PermitExpiryDate + " " + PermitData[0].PermitExpiryTime, "dd-MM-yyyy HH:mm", culture);
                        }
                        catch (Exception)
                        {

                        }
                        // Assigned last, so the view receives the already reformatted row.
                        PermitTypeModel = PermitData[0];
                    }
                    // TBT photos: one gives height 40, two give 80, and three or more give 120
                    // with Tbt_photo_Visible false. With no photos this block is skipped, and the
                    // height and flag keep their previous values.
                    if (TbtPhotoData.Count > 0)
                    {
                        if (TbtPhotoData.Count == 0)
                        {
                            TBT_Photo_Height = 0;
                            Tbt_photo_Visible = true;
                        }
                        if (TbtPhotoData.Count == 1)
                        {
                            TBT_Photo_Height = 40;
                            Tbt_photo_Visible = true;
                        }
                        else if (TbtPhotoData.Count == 2)
                        {
                            TBT_Photo_Height = 80;
                            Tbt_photo_Visible = true;
                        }
                        else if (TbtPhotoData.Count > 2)
                        {
                            TBT_Photo_Height = 120;
                            Tbt_photo_Visible = false;
                        }
                        foreach (TBTPhotosModel photo in TbtPhotoData)
                        {
                            // Rows without ImagePathName get one built as GetBaseApi.imgURL
                            // followed by FileName; rows that already hold a path keep it.
                            if (photo.ImagePathName == null)
                            {
                                photo.ImagePathName = GetBaseApi.imgURL + photo.FileName;
                            }
                            TBTPhotosTypeModel.Add(photo);
                        }
                    }
                    ////for Material lifting
                    if (MaterialData.Count > 0)
                    {
                        if (MaterialData.Count == 0)
                        {
                            Material_Height = 0;
                            Material_Photo_Visible = true;
                        }
                        // Material photos follow the TBT rules: 40 per photo capped at 120, the
                        // flag false from three photos, and a path built from GetBaseApi.imgURL
                        // where none is stored.
                        if (MaterialData.Count == 1)
                        {
                            Material_Height = 40;
                            Material_Photo_Visible = true;
                        }
                        else if (MaterialData.Count == 2)
                        {
                            Material_Height = 80;
                            Material_Photo_Visible = true;
                        }
                        else if (MaterialData.Count > 2)
                        {
                            Material_Height = 120;
                            Material_Photo_Visible = false;
                        }
                        foreach (MaterialLiftingPhotosModel photo in MaterialData)
                        {
                            if (photo.ImagePathName == null)
                            {
                                photo.ImagePathName = GetBaseApi.imgURL + photo.FileName;
                            }
                            MaterialPhotosTypeModel.Add(photo);
                        }
                    }
                    ////end
                    if (TbtData.Count > 0)
                    {
                        // TBTHeld follows the same Yes / No / other-to-NA mapping as the permit
                        // trios.
                        if (TbtData[0].TBTHeld.Equals("Yes"))
                        {
                            TBTHeldYes = true;
                        }
                        else if (TbtData[0].TBTHeld.Equals("No"))
                        {
                            TBTHeldNo = true;
                        }
                        else
                        {
                            TBTHeldNA = true;
                        }
                        // A null HUBLock or IsolationNotRequired counts as false, so hub lock
                        // "No" and isolation required are selected.
                        if (TbtData[0].HUBLock != true)
                        {
                            tbt_hub_Yes_Checked = false;
                            tbt_hub_No_Checked = true;
                        }
                        else
                        {
                            tbt_hub_Yes_Checked = true;
                            tbt_hub_No_Checked = false;
                        }
                        if (TbtData[0].IsolationNotRequired == true)
                        {
                            tbt_isolation_Yes_Checked = false;
                            tbt_isolation_No_Checked = true;
                        }
                        else
                        {
                            tbt_isolation_Yes_Checked = true;
                            tbt_isolation_No_Checked = false;
                        }
                        // Assigned after the radio pairs, so the bound model and the pairs agree
                        // when the view refreshes.
                        TBTTypeModel = TbtData[0];
                        if (PermitData[0].Status.Equals("TBT Completed, Work Started"))
                        {
                            IsTBTSubmitEnableEditing = true;
                        }
                    }
                    // Each person goes into one of two lists by IsFenrario, with ClimbingValue set
                    // for display. Each list's height is 50 per row, capped at three rows (50,
                    // 100, 150), and is recomputed after every add.
                    if (PersonPresentData.Count > 0)
                    {
                        foreach (PersonPresentModel item in PersonPresentData)
                        {
                            if (item.Climbing == true)
                            {
                                item.ClimbingValue = "Yes";
                            }
                            else
                            {
                                item.ClimbingValue = "No";
                            }
                            if (item.IsFenrario == true)
                            {
                                PersonPresentTypeModel.Add(item);
                                if (PersonPresentTypeModel.Count == 1)
                                {
                                    Fenrario_Height = 50; // 50 height is per row
                                }
                                else if (PersonPresentTypeModel.Count == 2)
                                {
                                    Fenrario_Height = 50 * 2;
                                }
                                else if (PersonPresentTypeModel.Count > 2)
                                {
                                    Fenrario_Height = 50 * 3;
                                }
                            }
                            else
                            {
                                PersonPresentNonFenrarioTypeModel.Add(item);
                                if (PersonPresentNonFenrarioTypeModel.Count == 1)
                                {
                                    Non_Fenrario_Height = 50; // 50 height is per row
                                }
                                else if (PersonPresentNonFenrarioTypeModel.Count == 2)
                                {
                                    Non_Fenrario_Height = 50 * 2; // 50 height is per row
                                }
                                else if (PersonPresentNonFenrarioTypeModel.Count > 2)
                                {
                                    Non_Fenrario_Height = 50 * 3; // 50 height is per row
                                }
                            }
                        }
                    }
                    if (IsolationData.Count > 0)
                    {
                        // Isolation entries: 40 per row, capped at 120 (one gives 40, two 80,
                        // three or more 120). With none stored, this block is skipped and
                        // Isolation_Height keeps its value.
                        if (IsolationData.Count == 1)
                        {
                            Isolation_Height = 40; // 40 height is per row
                        }
                        else if (IsolationData.Count == 2)
                        {
                            Isolation_Height = 40 + 40;
                        }
                        else
                        {
                            Isolation_Height = 40 + 40 + 40;
                        }
                        foreach (IsolationEquipmentModel item in IsolationData)
                        {
                            IsolationTypeModel.Add(item);
                        }
                    }
                    if (HubData.Count > 0)
                    {
                        // Hub lock entries use the same 40-per-row rule, capped at 120, and are
                        // skipped when none are stored.
                        if (HubData.Count == 1)
                        {
                            HUb_Height = 40; // 40 height is per row
                        }
                        else if (HubData.Count == 2)
                        {
                            HUb_Height = 40 + 40;
                        }
                        else
                        {
                            HUb_Height = 40 + 40 + 40;
                        }
                        foreach (HUBLockEmployeeModel item in HubData)
                        {
                            HUBLockEmployeeTypeModel.Add(item);
                        }
                    }
                    // A separate try keeps a bad work-done row from stopping the HUB and LOTO
                    // photo loading that follows.
                    try
                    {
                        if (WorkDoneData.Count > 0)
                        {
                            // The first true flag in the order completed, released, not finished,
                            // suspended wins; if none is true, the four properties keep their
                            // previous values.
                            if (WorkDoneData[0].WorkSatCompleted == true)
                            {
                                WorkSatCompleted = true;
                                WorkAreaReleased = false;
                                WorkNotFinished = false;
                                WorkSuspended = false;
                            }
                            else if (WorkDoneData[0].WorkAreaReleased == true)
                            {
                                WorkSatCompleted = false;
                                WorkAreaReleased = true;
                                WorkNotFinished = false;
                                WorkSuspended = false;
                            }
                            else if (WorkDoneData[0].WorkNotFinished == true)
                            {
                                WorkSatCompleted = false;
                                WorkAreaReleased = false;
                                WorkNotFinished = true;
                                WorkSuspended = false;
                            }
                            else if (WorkDoneData[0].WorkSuspended == true)
                            {
                                WorkSatCompleted = false;
                                WorkAreaReleased = false;
                                WorkNotFinished = false;
                                WorkSuspended = true;
                            }
                            // Assigned before the times are parsed, so the work-done fields still
                            // show when the times cannot be parsed.
                            WorkDoneTypeModel = WorkDoneData[0];
                            // Both times are parsed as "dd-MM-yyyy HH:mm:ss". If parsing throws,
                            // StartTime and StopTime keep their old values.
                            DateTime startTime = DateTime.ParseExact(WorkDoneTypeModel.WTGStartTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.CurrentCulture);
                            DateTime stopTime = DateTime.ParseExact(WorkDoneTypeModel.WTGStopTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.CurrentCulture);
                            StopTime = stopTime;
                            StartTime = startTime;
                            // Both submits are enabled only in the two working statuses.
                            // PermitData[0] is read here, so this step relies on a permit row
                            // being present.
                            if (PermitData[0].Status.Equals("Work Completed") || PermitData[0].Status.Equals("TBT Completed, Work Started"))
                            {
                                IsTBTSubmitEnableEditing = true;
                                IsWorkDoneSubmitEnableEditing = true;
                            }
                        }
                        else
                        {
                            // No work-done row yet, so both pickers start at the current time.
                            StopTime = DateTime.Now;
                            StartTime = DateTime.Now;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }

                    ///////Hub
                    if (HubPhotoData.Count > 0)
                    {
                        if (HubPhotoData.Count == 0)
                        {
                            HUB_Photo_Height = 0;
                            HUB_Photo_Visible = true;
                        }
                        // HUB photos: 40 per photo capped at 120, the flag false from three
                        // photos, and a path built from GetBaseApi.imgURL where missing.
                        if (HubPhotoData.Count == 1)
                        {
                            HUB_Photo_Height = 40;
                            HUB_Photo_Visible = true;
                        }
                        else if (HubPhotoData.Count == 2)
                        {
                            HUB_Photo_Height = 80;
                            HUB_Photo_Visible = true;
                        }
                        else if (HubPhotoData.Count > 2)
                        {
                            HUB_Photo_Height = 120;
                            HUB_Photo_Visible = false;
                        }
                        foreach (HUBPhotosModel hbPhoto in HubPhotoData)
                        {
                            if (hbPhoto.ImagePathName == null)
                            {
                                hbPhoto.ImagePathName = GetBaseApi.imgURL + hbPhoto.FileName;
                            }
                            HUBPhotosModelTypeModel.Add(hbPhoto);
                        }
                    }
                    //LOTO
                    if (LotoPhotoData.Count > 0)
                    {
                        if (LotoPhotoData.Count == 0)
                        {
                            LOTO_Height = 0;
                            LOTO_Photo_Visible = true;
                        }
                        // LOTO photos use the same rules: 40 per photo capped at 120, the flag
                        // false from three photos, and a built path where none is stored.
                        if (LotoPhotoData.Count == 1)
                        {
                            LOTO_Height = 40;
                            LOTO_Photo_Visible = true;
                        }
                        else if (LotoPhotoData.Count == 2)
                        {
                            LOTO_Height = 80;
                            LOTO_Photo_Visible = true;
                        }
                        else if (LotoPhotoData.Count > 2)
                        {
                            LOTO_Height = 120;
                            LOTO_Photo_Visible = false;
                        }
                        foreach (LOTOPhotosModel lotoPhoto in LotoPhotoData)
                        {
                            if (lotoPhoto.ImagePathName == null)
                            {
                                lotoPhoto.ImagePathName = GetBaseApi.imgURL + lotoPhoto.FileName;
                            }
                            LOTOPhotosModelTypeModel.Add(lotoPhoto);
                        }
                    }
                    // The Task carries no permit; callers read PermitTypeModel and the other
                    // properties instead.
                    return null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                return null;
            }
        }
        /// <summary>
        /// Called from every wrapper setter. The null check skips raising when no view has
        /// subscribed. The name passed must match the property name exactly, or the binding will
        /// not refresh.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Checks the stored records for PermitRequestID in a fixed order and stops at the first
        /// broken rule, showing an alert and returning false. The checks are: a TBT row, at least
        /// one TBT photo, at least two persons present, hub entries when HubVisible, isolation
        /// entries when IsolationVisible, a material photo when TBTWinchYes, and a work-done row.
        /// It returns true only if every check passes; an exception shows a toast naming RequestId
        /// and returns false.
        /// </summary>
        public async Task<bool> Validation(int PermitRequestID)
        {
            try
            {
                using (UserDialogs.Instance.Loading("Please wait..."))
                {
                    List<PermitTypesTable> prmitData = await App.Database.GetSinglePermitTypeAsync(PermitRequestID);
                    List<TBTModel> tbtModel = await App.Database.GetSingleTBTTypeAsync(PermitRequestID);
                    List<WorkDoneModel> WorkDone = await App.Database.GetSingleDetailsWorkDoneTypeAsync(PermitRequestID);
                    List<PersonPresentModel> personPresent = await App.Database.GetSinglePersonPresentTypeAsync(PermitRequestID);
                    List<TBTPhotosModel> tbtPhoto = await App.Database.GetSingleTBTPhotoTypeAsync(PermitRequestID);
                    List<MaterialLiftingPhotosModel> materialData = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(PermitRequestID);
                    List<IsolationEquipmentModel> isolationData = await App.Database.GetSingleIsolationTypeAsync(PermitRequestID);
                    List<HUBLockEmployeeModel> hub = await App.Database.GetSingleHubLockEmployeeTypeAsync(PermitRequestID);
                    List<HUBPhotosModel> hubPhotos = await App.Database.GetSingleHUBPhotoTypeAsync(PermitRequestID);
                    List<LOTOPhotosModel> lotoPhotos = await App.Database.GetSingleLOTOPhotoTypeAsync(PermitRequestID);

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
                    // Both person lists count together here, so one stored person fails the check
                    // whichever list it is in.
                    if (personPresent.Count < 2 || personPresent == null)
                    {
                        UserDialogs.Instance.Alert("Two person present details are required", "Person Present", "OK");
                        return false;
                    }
                    // && binds tighter than ||, so this reads (HubVisible && no entries) || hub ==
                    // null. With HubVisible false and a non-null list, the check passes; the two
                    // checks below read the same way.
                    if (HubVisible && hub.Count < 1 || hub == null)
                    {
                        UserDialogs.Instance.Alert("One Employe and description are required for hub lock", "Hub Lock", "OK");
                        return false;
                    }
                    if (IsolationVisible && isolationData.Count < 1 || isolationData == null)
                    {
                        UserDialogs.Instance.Alert("One Employe and description are required for Isolation", "Isolation", "OK");
                        return false;
                    }
                    if (TBTWinchYes && materialData.Count < 1 || materialData == null)
                    {
                        UserDialogs.Instance.Alert("Two material lifting photo are required", "Material Lifting Photo", "OK");
                        return false;
                    }
                    // Fails when there is no row, or when PermitAcceptedBy, SAPOrderNo,
                    // WTGStopTime, WTGStartTime and DetailsOfWorkDone are all null; a row with
                    // only SAPOrderNo filled passes.
                    if (WorkDone.Count == 0 || WorkDone == null || WorkDone[0].PermitAcceptedBy == null && WorkDone[0].SAPOrderNo == null && WorkDone[0].WTGStopTime == null && WorkDone[0].WTGStartTime == null && WorkDone[0].DetailsOfWorkDone == null)
                    {
                        UserDialogs.Instance.Alert("All details of work done fields are requried", "Work Done", "OK");
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error for : " + RequestId.ToString() + " is " + ex.Message, TimeSpan.FromSeconds(5));
            }
            return false;
        }
        /// <summary>
        /// Sends the whole permit for PermitRequestID. Unsynced photos are uploaded one at a time
        /// first, each marked synced in the database right after its upload. Then one
        /// SubmitPemitModel with the TBT row, persons, hub and isolation entries, work-done row and
        /// photo file names is posted. On success the local Status moves one step and the view
        /// reloads. Remark is sent as Instructions only when IsSubmit is true, and it also selects
        /// the status step.
        /// </summary>
        public async Task<bool> SendPermitData(string Remark, int PermitRequestID, bool IsSubmit)
        {
            try
            {
                using (UserDialogs.Instance.Loading("Please wait..."))
                {
                    SubmitPemitModel submit = new SubmitPemitModel();
                    List<PermitTypesTable> prmitData = await App.Database.GetPermitTypeAsync();
                    List<TBTModel> tbtModel = await App.Database.GetSingleTBTTypeAsync(PermitRequestID);
                    List<WorkDoneModel> WorkDone = await App.Database.GetSingleDetailsWorkDoneTypeAsync(PermitRequestID);
                    List<PersonPresentModel> personPresent = await App.Database.GetSinglePersonPresentTypeAsync(PermitRequestID);
                    List<TBTPhotosModel> tbtPhoto = await App.Database.GetSingleTBTPhotoTypeAsync(PermitRequestID);
                    List<MaterialLiftingPhotosModel> materialData = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(PermitRequestID);
                    List<IsolationEquipmentModel> isolationData = await App.Database.GetSingleIsolationTypeAsync(PermitRequestID);
                    List<HUBLockEmployeeModel> hub = await App.Database.GetSingleHubLockEmployeeTypeAsync(PermitRequestID);
                    List<HUBPhotosModel> hubPhotos = await App.Database.GetSingleHUBPhotoTypeAsync(PermitRequestID);
                    List<LOTOPhotosModel> lotoPhotos = await App.Database.GetSingleLOTOPhotoTypeAsync(PermitRequestID);
                    List<SubmitTBTPhotosModel> submitTBTPhotos = new List<SubmitTBTPhotosModel>();
                    List<SubmitMaterialLiftingPhotosModel> submitMaterialLiftingPhotos = new List<SubmitMaterialLiftingPhotosModel>();
                    List<SubmitHUBPhotosModel> submitHUBPhotosModels = new List<SubmitHUBPhotosModel>();
                    List<SubmitLOTOPhotosModel> submitLOTOPhotosModels = new List<SubmitLOTOPhotosModel>();
                    if (IsSubmit == true)
                    {
                        submit.Instructions = Remark;
                    }
                    else
                    {
                        submit.Instructions = "";
                    }
                    submit.IsSubmit = IsSubmit;
                    submit.RequestID = PermitRequestID;
                    // tbtModel[0] throws when no TBT row is stored. The catch below turns that
                    // into a toast and false before anything is uploaded.
                    submit.TBTModel = tbtModel[0];
                    submit.HUBLockEmployeeModels = hub;
                    submit.PersonPresentModels = personPresent;
                    submit.IsolationEquipmentModels = isolationData;
                    // An absent work-done row is sent as null.
                    if (WorkDone.Count != 0)
                    {
                        submit.WorkDoneModel = WorkDone[0];
                    }
                    else
                    {
                        submit.WorkDoneModel = null;
                    }
                    // A failed upload alerts and returns false before the permit is posted. Photos
                    // uploaded earlier in the loop stay marked synced, so a retry uploads only the
                    // rest. Photos already synced are listed by FileName without being sent again.
                    if (tbtPhoto.Count > 0)
                    {
                        foreach (TBTPhotosModel result in tbtPhoto)
                        {
                            if (!result.SyncedStatus)
                            {
                                if (await domesticRequestService.SubmitPermitImage(result) != true)
                                {
                                    UserDialogs.Instance.Alert(" TBT Image Upload Data Failed", "Failed", "OK");
                                    return false;
                                }
                                result.SyncedStatus = true;
                                await App.Database.UpdateTBTPhotoTypeAsync(result);
                                submitTBTPhotos.Add(new SubmitTBTPhotosModel(result.FileName));
                            }
                            else
                            {
                                submitTBTPhotos.Add(new SubmitTBTPhotosModel(result.FileName));
                            }
                        }
                    }
                    // Material photos are processed whatever TBTWinchYes holds.
                    if (materialData.Count > 0)
                    {
                        foreach (MaterialLiftingPhotosModel result in materialData)
                        {
                            if (!result.SyncedStatus)
                            {
                                if (await domesticRequestService.SubmitMaterialPermitImage(result) != true)
                                {
                                    UserDialogs.Instance.Alert("Material Image Upload Data Failed", "Failed", "OK");
                                    return false;
                                }
                                result.SyncedStatus = true;
                                await App.Database.UpdateMaterialLiftingPhotosTypeAsync(result);
                                submitMaterialLiftingPhotos.Add(new SubmitMaterialLiftingPhotosModel(result.FileName));
                            }
                            else
                            {
                                submitMaterialLiftingPhotos.Add(new SubmitMaterialLiftingPhotosModel(result.FileName));
                            }
                        }
                    }
                    // HUB photos are uploaded only while HubVisible is true, and the LOTO photos
                    // below only while IsolationVisible is true.
                    if (hubPhotos.Count > 0 && HubVisible)
                    {
                        foreach (HUBPhotosModel result in hubPhotos)
                        {
                            if (!result.SyncedStatus)
                            {
                                if (await domesticRequestService.SubmitHubPermitImage(result) != true)
                                {
                                    UserDialogs.Instance.Alert(" HUB Image Upload Data Failed", "Failed", "OK");
                                    return false;
                                }
                                result.SyncedStatus = true;
                                await App.Database.UpdateHUBPhotoTypeAsync(result);
                                submitHUBPhotosModels.Add(new SubmitHUBPhotosModel(result.FileName));
                            }
                            else
                            {
                                submitHUBPhotosModels.Add(new SubmitHUBPhotosModel(result.FileName));
                            }
                        }
                    }
                    if (lotoPhotos.Count > 0 && IsolationVisible)
                    {
                        foreach (LOTOPhotosModel result in lotoPhotos)
                        {
                            if (!result.SyncedStatus)
                            {
                                if (await domesticRequestService.SubmitLotoPermitImage(result) != true)
                                {
                                    UserDialogs.Instance.Alert(" Looto Image Upload Data Failed", "Failed", "OK");
                                    return false;
                                }
                                result.SyncedStatus = true;
                                await App.Database.UpdateLOTOPhotoTypeAsync(result);
                                submitLOTOPhotosModels.Add(new SubmitLOTOPhotosModel(result.FileName));
                            }
                            else
                            {
                                submitLOTOPhotosModels.Add(new SubmitLOTOPhotosModel(result.FileName));
                            }
                        }
                    }
                    submit.TBTPhotosModel = submitTBTPhotos;
                    submit.MaterialLiftingPhotosModels = submitMaterialLiftingPhotos;
                    submit.HUBPhotos = submitHUBPhotosModels;
                    submit.LOTOPhotos = submitLOTOPhotosModels;
                    // When a section is hidden, its photo names and entries go out as empty lists
                    // even if rows are stored for it.
                    if (!HubVisible)
                    {
                        submit.HUBPhotos.Clear();
                        submit.HUBLockEmployeeModels.Clear();
                    }
                    if (!IsolationVisible)
                    {
                        submit.LOTOPhotos.Clear();
                        submit.IsolationEquipmentModels.Clear();
                    }
                    // If the server rejects the submit, the local status stays as it was, while
                    // photos uploaded above stay marked synced.
                    if (await domesticRequestService.SubmitPermitData(submit) != true)
                    {
                        UserDialogs.Instance.Alert("Submit Data Failed, Please Try Again", "Server Issue", "OK");
                        return false;
                    }
                    // Status step, worked through: "Permit Issued To Conduct TBT" with Remark
                    // "TBT" becomes "TBT Completed, Work Started"; that status with Remark "Work"
                    // becomes "Work Completed"; "Work Completed" with IsSubmit true becomes "Send
                    // For Review". Any other pair keeps the status, and the row is written back
                    // either way. Indexing [0] needs the permit row to exist.
                    PermitTypesTable prmit = (await App.Database.GetSinglePermitTypeAsync(PermitRequestID))[0];
                    if (prmit.Status.Equals("Permit Issued To Conduct TBT") && Remark.Equals("TBT"))
                    {
                        prmit.Status = "TBT Completed, Work Started";
                    }
                    else if (prmit.Status.Equals("TBT Completed, Work Started") && Remark.Equals("Work"))
                    {
                        prmit.Status = "Work Completed";
                        IsSubmitVisiable = true;
                    }
                    else if (prmit.Status.Equals("Work Completed"))
                    {
                        if (IsSubmit == true)
                        {
                            prmit.Status = "Send For Review";
                        }
                    }
                    await App.Database.UpdatePermitTypeAsync(prmit);
                    if (IsSubmit == true)
                    {
                        IsSubmitVisiable = true;
                    }
                    List<PermitTypesTable> prmitData1 = await App.Database.GetSinglePermitTypeAsync(PermitRequestID);
                    UserDialogs.Instance.Alert("Data Submitted Successfully", "Submitted", "OK");
                    // GetData is not awaited, so true is returned while the reload is still
                    // running; the reload uses the RequestId field rather than PermitRequestID.
                    this.GetData(PermitRequestID);
                    return true;
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error for : " + RequestId.ToString() + " is " + ex.Message, TimeSpan.FromSeconds(5));

            }
            return false;
        }

        /// <summary>
        /// Asks the server to cancel the permit first, and marks its local row "Permit Cancelled"
        /// only on success. Any exception returns false without an alert.
        /// </summary>
        public async Task<bool> CancelPermitData(string Remark, int PermitRequestID)
        {
            try
            {
                List<PermitTypesTable> prmitData = await App.Database.GetSinglePermitTypeAsync(PermitRequestID);
                using (UserDialogs.Instance.Loading("Canceling permit..."))
                {
                    if (await domesticRequestService.CancelPermit(Remark, PermitRequestID) != true)
                    {
                        UserDialogs.Instance.Alert("Cancel Permit Failed", "Alert", "OK");
                        return false;
                    }
                    // The local row read above is indexed only after the server call succeeds;
                    // with no local row for the id, the index throws and the catch returns false.
                    PermitTypesTable prmit = prmitData[0];
                    prmit.Status = "Permit Cancelled";
                    await App.Database.UpdatePermitTypeAsync(prmit);
                    UserDialogs.Instance.Alert("Cancel Permit Successfully", "Canceled", "OK");
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uploads each photo in the list whether or not it is already synced, and changes neither
        /// SyncedStatus nor the database. It stops at the first failed upload with an alert, and
        /// earlier uploads stay done. The Task has no result, so callers cannot tell success from
        /// failure; an exception shows a toast, and an empty list does nothing.
        /// </summary>
        public async Task SendTBTImageData(List<TBTPhotosModel> tbtPhoto)
        {
            try
            {
                using (UserDialogs.Instance.Loading("Uploading TBT Images..."))
                {
                    if (tbtPhoto.Count > 0)
                    {
                        foreach (TBTPhotosModel result in tbtPhoto)
                        {
                            if (await domesticRequestService.SubmitPermitImage(result) != true)
                            {
                                UserDialogs.Instance.Alert(" TBT Image Upload Data Failed", "Uploading Isse", "OK");
                                return;
                            }
                        }
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error for : " + RequestId.ToString() + " is " + ex.Message, TimeSpan.FromSeconds(5));

            }
        }
        /// <summary>
        /// Material counterpart of SendTBTImageData with the same rules: the sync flag is not
        /// touched, it stops at the first failure, and it returns no result.
        /// </summary>
        public async Task SendMaterialImageData(List<MaterialLiftingPhotosModel> materialLiftingsPhoto)
        {
            try
            {
                using (UserDialogs.Instance.Loading("Please wait..."))
                {
                    if (materialLiftingsPhoto.Count > 0)
                    {
                        foreach (MaterialLiftingPhotosModel result in materialLiftingsPhoto)
                        {
                            if (await domesticRequestService.SubmitMaterialPermitImage(result) != true)
                            {
                                UserDialogs.Instance.Alert("Material Image Upload Data Failed", "Failed", "OK");
                                return;
                            }
                        }
                    }
                    return;
                }
            }
            catch (Exception ex) {
                UserDialogs.Instance.Toast("Error for : " + RequestId.ToString() + " is " + ex.Message, TimeSpan.FromSeconds(5));

            }
        }
        /// <summary>
        /// Keeps one TBT row per request. If a row exists for RequestId, its TBTIndexing is copied
        /// into tBT so the update replaces that row; otherwise tBT is inserted. For example, a
        /// stored row with TBTIndexing 7 gives the passed model 7, and that row is updated. The
        /// lookup uses the RequestId field, not any id on tBT.
        /// </summary>
        public async Task saveTbtData(TBTModel tBT)
        {
            List<TBTModel> tBTS = await App.Database.GetSingleTBTTypeAsync(RequestId);
            if (tBTS.Count != 0)
            {
                tBT.TBTIndexing = tBTS[0].TBTIndexing;
                await App.Database.UpdateTBTTypeAsync(tBT);
            }
            else
            {
                await App.Database.SaveTBTTypeAsync(tBT);
            }
        }
        /// <summary>
        /// Inserts the photo, then re-reads the stored photos so the count includes it. A count of
        /// 1 gives height 40 and 2 gives 80; anything else gives 120 with Tbt_photo_Visible false.
        /// The photo is then appended to a copy of the bound list, and a new collection is set.
        /// Example: with two photos stored, saving a third gives a count of 3, height 120 and the
        /// flag false.
        /// </summary>
        public async Task saveTbtPhotoData(TBTPhotosModel photo)
        {
            await App.Database.SaveTBTPhotoTypeAsync(photo);
            List<TBTPhotosModel> tBTPhotos = new List<TBTPhotosModel>();
            foreach (TBTPhotosModel item in TBTPhotosTypeModel)
            {
                tBTPhotos.Add(item);
            }
            List<TBTPhotosModel> tbt_photo = await App.Database.GetSingleTBTPhotoTypeAsync(RequestId);
            if (tbt_photo.Count == 1)
            {
                TBT_Photo_Height = 40;
                Tbt_photo_Visible = true;
            }
            else if (tbt_photo.Count == 2)
            {
                TBT_Photo_Height = 80;
                Tbt_photo_Visible = true;
            }
            else 
            {
                TBT_Photo_Height = 120;
                Tbt_photo_Visible = false;
            }
            tBTPhotos.Add(photo);
            TBTPhotosTypeModel = new ObservableCollection<TBTPhotosModel>(tBTPhotos);
        }
        /// <summary>
        /// Same steps as saveTbtPhotoData for material photos. It inserts, counts the stored rows
        /// for RequestId (0 gives 0, 1 gives 40, 2 gives 80, and three or more give 120 with the
        /// flag false), then appends to a copy of MaterialPhotosTypeModel.
        /// </summary>
        public async Task saveMaterialPhotoData(MaterialLiftingPhotosModel material)
        {
            await App.Database.SaveMaterialLiftingPhotosTypeAsync(material);
            List<MaterialLiftingPhotosModel> materialPhotos = new List<MaterialLiftingPhotosModel>();
            foreach (MaterialLiftingPhotosModel item in MaterialPhotosTypeModel)
            {
                materialPhotos.Add(item);
            }
            List<MaterialLiftingPhotosModel> material_photo = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(RequestId);
            if (material_photo.Count == 0)
            {
                Material_Height = 0;
                Material_Photo_Visible = true;
            }
            if (material_photo.Count == 1)
            {
                Material_Height = 40;
                Material_Photo_Visible = true;
            }
            else if (material_photo.Count == 2)
            {
                Material_Height = 80;
                Material_Photo_Visible = true;
            }
            else if (material_photo.Count > 2)
            {
                Material_Height = 120;
                Material_Photo_Visible = false;
            }
            materialPhotos.Add(material);
            MaterialPhotosTypeModel = new ObservableCollection<MaterialLiftingPhotosModel>(materialPhotos);
        }
        /// <summary>
        /// Same steps for HUB photos: insert, set HUB_Photo_Height and HUB_Photo_Visible from the
        /// stored count, then append to a copy of HUBPhotosModelTypeModel.
        /// </summary>
        public async Task saveHUBPhotoData(HUBPhotosModel hub)
        {
            await App.Database.SaveHUBPhotoTypeAsync(hub);
            List<HUBPhotosModel> hUBPhotos = new List<HUBPhotosModel>();
            foreach (HUBPhotosModel item in HUBPhotosModelTypeModel)
            {
                hUBPhotos.Add(item);
            }
            List<HUBPhotosModel> hub_photo = await App.Database.GetSingleHUBPhotoTypeAsync(RequestId);
            if (hub_photo.Count == 0)
            {
                HUB_Photo_Height = 0;
                HUB_Photo_Visible = true;
            }
            if (hub_photo.Count == 1)
            {
                HUB_Photo_Height = 40;
                HUB_Photo_Visible = true;
            }
            else if (hub_photo.Count == 2)
            {
                HUB_Photo_Height = 80;
                HUB_Photo_Visible = true;
            }
            else if (hub_photo.Count > 2)
            {
                HUB_Photo_Height = 120;
                HUB_Photo_Visible = false;
            }
            hUBPhotos.Add(hub);
            HUBPhotosModelTypeModel = new ObservableCollection<HUBPhotosModel>(hUBPhotos);
        }
        /// <summary>
        /// Same steps for LOTO photos: insert, set LOTO_Height and LOTO_Photo_Visible from the
        /// stored count, then append to a copy of LOTOPhotosModelTypeModel.
        /// </summary>
        public async Task saveLOTOPhotoData(LOTOPhotosModel loto)
        {
            await App.Database.SaveLOTOPhotoTypeAsync(loto);
            List<LOTOPhotosModel> lOTOPhotos = new List<LOTOPhotosModel>();
            foreach (LOTOPhotosModel item in LOTOPhotosModelTypeModel)
            {
                lOTOPhotos.Add(item);
            }
            List<LOTOPhotosModel> loto_photo = await App.Database.GetSingleLOTOPhotoTypeAsync(RequestId);
            if (loto_photo.Count == 0)
            {
                LOTO_Height = 0;
                LOTO_Photo_Visible = true;
            }
            if (loto_photo.Count == 1)
            {
                LOTO_Height = 40;
                LOTO_Photo_Visible = true;
            }
            else if (loto_photo.Count == 2)
            {
                LOTO_Height = 80;
                LOTO_Photo_Visible = true;
            }
            else if (loto_photo.Count > 2)
            {
                LOTO_Height = 120;
                LOTO_Photo_Visible = false;
            }
            lOTOPhotos.Add(loto);
            LOTOPhotosModelTypeModel = new ObservableCollection<LOTOPhotosModel>(lOTOPhotos);
        }
        /// <summary>
        /// Stores the entry only. The bound list and height are updated by addIsolationsDetails,
        /// which has to run after this so its stored count includes the new entry.
        /// </summary>
        public async Task saveIsolationData(IsolationEquipmentModel isolation)
        {
            await App.Database.SaveIsolationAsync(isolation);
            List<IsolationEquipmentModel> isolationEquipments = await App.Database.GetSingleIsolationTypeAsync(RequestId);
        }
        /// <summary>
        /// Stores the hub lock entry only; addHUBDetails, run afterwards, updates the bound list
        /// and HUb_Height from the stored count.
        /// </summary>
        public async Task saveHubData(HUBLockEmployeeModel hub)
        {
            await App.Database.SaveHubLockEmployeeTypeAsync(hub);
            List<HUBLockEmployeeModel> hUBLockEmployees = await App.Database.GetSingleHubLockEmployeeTypeAsync(RequestId);
        }

        /// <summary>
        /// Upsert keyed on the first stored material row. When any material row exists for
        /// RequestId, the passed model takes that row's MaterialIndexing and replaces it; otherwise
        /// it is inserted. Unlike saveMaterialPhotoData, it leaves the stored count unchanged when
        /// rows exist and does not touch the bound list or heights.
        /// </summary>
        public async Task saveMaterialData(MaterialLiftingPhotosModel material)
        {
            List<MaterialLiftingPhotosModel> material_lifting = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(RequestId);
            if (material_lifting.Count != 0)
            {
                material.MaterialIndexing = material_lifting[0].MaterialIndexing;
                await App.Database.UpdateMaterialLiftingPhotosTypeAsync(material);
            }
            else
            {
                await App.Database.SaveMaterialLiftingPhotosTypeAsync(material);
            }
        }

        /// <summary>
        /// Keeps one work-done row per request, with the same upsert as saveTbtData through
        /// WorkDoneIndexing, looked up by the RequestId field.
        /// </summary>
        public async Task saveWorkDoneData(WorkDoneModel work)
        {
            List<WorkDoneModel> model = await App.Database.GetSingleDetailsWorkDoneTypeAsync(RequestId);
            if (model.Count != 0)
            {
                work.WorkDoneIndexing = model[0].WorkDoneIndexing;
                await App.Database.UpdateDetailsWorkDoneTypeAsync(work);
            }
            else
            {
                await App.Database.SaveDetailsWorkDoneTypeAsync(work);
            }
        }
        /// <summary>
        /// Always inserts; the lists and heights are refreshed afterwards by
        /// addPersonPresentDetails or addPersonPresentNonDetails.
        /// </summary>
        public async Task savePersonPresentData(PersonPresentModel person)
        {
            await App.Database.SavePersonPresentTypeAsync(person);
        }
        /// <summary>
        /// Writes the changed person back to storage; the bound lists are not rebuilt here.
        /// </summary>
        public async Task updatePersonPresentData(PersonPresentModel person)
        {
            await App.Database.UpdatePersonPresentTypeAsync(person);

        }
        /// <summary>
        /// Appends the stored hub entries for Requestid to HUBLockEmployeeTypeModel without
        /// clearing it or setting HUb_Height; on a list that already holds them, each entry appears
        /// twice.
        /// </summary>
        public async Task GetHubDataData(int Requestid)
        {
            List<HUBLockEmployeeModel> hubLockEmployees = await App.Database.GetSingleHubLockEmployeeTypeAsync(Requestid);
            if (hubLockEmployees.Count > 0)
            {
                foreach (HUBLockEmployeeModel item in hubLockEmployees)
                {
                    HUBLockEmployeeTypeModel.Add(item);
                }
            }

        }
        /// <summary>
        /// Splits people by IsFenrario but does not set ClimbingValue or list heights. Read errors
        /// are swallowed.
        /// </summary>
        public async Task GetPersonPresentData(int Requestid)
        {
            try
            {
                // Appends to both person lists without clearing them, as GetHubDataData does, and
                // leaves ClimbingValue and the heights untouched.
                List<PersonPresentModel> person = await App.Database.GetSinglePersonPresentTypeAsync(Requestid);
                if (person.Count > 0)
                {
                    foreach (PersonPresentModel item in person)
                    {
                        if (item.IsFenrario == true)
                        {
                            PersonPresentTypeModel.Add(item);
                        }
                        else
                        {
                            PersonPresentNonFenrarioTypeModel.Add(item);
                        }

                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Appends the stored isolation entries for Requestid without clearing IsolationTypeModel
        /// or setting Isolation_Height.
        /// </summary>
        public async Task GetIslationData(int Requestid)
        {
            List<IsolationEquipmentModel> isolations = await App.Database.GetSingleIsolationTypeAsync(Requestid);
            if (isolations.Count > 0)
            {
                foreach (IsolationEquipmentModel item in isolations)
                {
                    IsolationTypeModel.Add(item);
                }
            }

        }

        /// <summary>
        /// Deletes the photo row first so the re-read count excludes it. It then sets the height
        /// and flag from that count (0 gives 0, 1 gives 40, 2 gives 80, and three or more give 120
        /// with the flag false) and rebuilds the bound list. Example: three photos, one removed,
        /// leaves two stored, height 80 and the flag true.
        /// </summary>
        public async Task RemoveCaptureImages(TBTPhotosModel tbt)
        {
            await App.Database.DeleteTBTPhotoTypeAsync(tbt);
            List<TBTPhotosModel> tBTPhotos = new List<TBTPhotosModel>();
            List<TBTPhotosModel> tbt_photo = await App.Database.GetSingleTBTPhotoTypeAsync(RequestId);
            if (tbt_photo.Count == 0)
            {
                TBT_Photo_Height = 0;
                Tbt_photo_Visible = true;
            }
            if (tbt_photo.Count == 1)
            {
                TBT_Photo_Height = 40;
                Tbt_photo_Visible = true;
            }
            else if (tbt_photo.Count == 2)
            {
                TBT_Photo_Height = 80;
                Tbt_photo_Visible = true;
            }
            else if (tbt_photo.Count > 2)
            {
                TBT_Photo_Height = 120;
                Tbt_photo_Visible = false;
            }
            foreach (TBTPhotosModel item in TBTPhotosTypeModel)
            {
                // Entries are matched by FileName, not by reference, so the passed object need not
                // be the instance held in the list.
                if (item.FileName != tbt.FileName)
                {
                    tBTPhotos.Add(item);
                }
            }
            TBTPhotosTypeModel = new ObservableCollection<TBTPhotosModel>(tBTPhotos);
        }


        /// <summary>
        /// Material counterpart of RemoveCaptureImages. Here the bound list is filtered by FileName
        /// before the re-read, and the same height and flag mapping follows.
        /// </summary>
        public async Task RemoveMaterialLiftingCaptureImages(MaterialLiftingPhotosModel photo)
        {
            await App.Database.DeleteMaterialLiftingPhotosTypeAsync(photo);
            List<MaterialLiftingPhotosModel> materialPhotos = new List<MaterialLiftingPhotosModel>();
            foreach (MaterialLiftingPhotosModel item in MaterialPhotosTypeModel)
            {
                if (item.FileName != photo.FileName)
                {
                    materialPhotos.Add(item);
                }
            }
            List<MaterialLiftingPhotosModel> material_photo = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(RequestId);
            if (material_photo.Count == 0)
            {
                Material_Height = 0;
                Material_Photo_Visible = true;
            }
            if (material_photo.Count == 1)
            {
                Material_Height = 40;
                Material_Photo_Visible = true;
            }
            else if (material_photo.Count == 2)
            {
                Material_Height = 80;
                Material_Photo_Visible = true;
            }
            else if (material_photo.Count > 2)
            {
                Material_Height = 120;
                Material_Photo_Visible = false;
            }
            MaterialPhotosTypeModel = new ObservableCollection<MaterialLiftingPhotosModel>(materialPhotos);
        }

        /// <summary>
        /// HUB counterpart: delete, re-read the stored count to set HUB_Photo_Height and
        /// HUB_Photo_Visible, then drop entries with the removed FileName from the bound list.
        /// </summary>
        public async Task RemoveHubCaptureImages(HUBPhotosModel photo)
        {
            await App.Database.DeleteHUBPhotoTypeAsync(photo);
            List<HUBPhotosModel> hub_photo = await App.Database.GetSingleHUBPhotoTypeAsync(RequestId);
            List<HUBPhotosModel> hUBPhotos = new List<HUBPhotosModel>();
            if (hub_photo.Count == 0)
            {
                HUB_Photo_Height = 0;
                HUB_Photo_Visible = true;
            }
            if (hub_photo.Count == 1)
            {
                HUB_Photo_Height = 40;
                HUB_Photo_Visible = true;
            }
            else if (hub_photo.Count == 2)
            {
                HUB_Photo_Height = 80;
                HUB_Photo_Visible = true;
            }
            else if (hub_photo.Count > 2)
            {
                HUB_Photo_Height = 120;
                HUB_Photo_Visible = false;
            }
            foreach (HUBPhotosModel item in HUBPhotosModelTypeModel)
            {
                if (item.FileName != photo.FileName)
                {
                    hUBPhotos.Add(item);
                }
            }
            HUBPhotosModelTypeModel = new ObservableCollection<HUBPhotosModel>(hUBPhotos);
        }
        /// <summary>
        /// LOTO counterpart: delete, re-read the stored count to set LOTO_Height and
        /// LOTO_Photo_Visible, then drop entries with the removed FileName from the bound list.
        /// </summary>
        public async Task RemoveLotoCaptureImages(LOTOPhotosModel photo)
        {
            await App.Database.DeleteLOTOPhotoTypeAsync(photo);
            List<LOTOPhotosModel> loto_photo = await App.Database.GetSingleLOTOPhotoTypeAsync(RequestId);
            List<LOTOPhotosModel> lOTOPhotos = new List<LOTOPhotosModel>();
            if (loto_photo.Count == 0)
            {
                LOTO_Height = 0;
                LOTO_Photo_Visible = true;
            }
            if (loto_photo.Count == 1)
            {
                LOTO_Height = 40;
                LOTO_Photo_Visible = true;
            }
            else if (loto_photo.Count == 2)
            {
                LOTO_Height = 80;
                LOTO_Photo_Visible = true;
            }
            else if (loto_photo.Count > 2)
            {
                LOTO_Height = 120;
                LOTO_Photo_Visible = false;
            }
            foreach (LOTOPhotosModel item in LOTOPhotosModelTypeModel)
            {
                if (item.FileName != photo.FileName)
                {
                    lOTOPhotos.Add(item);
                }
            }
            LOTOPhotosModelTypeModel = new ObservableCollection<LOTOPhotosModel>(lOTOPhotos);
        }

        /// <summary>
        /// Rebuilds the list from storage after the delete, keeping only people with IsFenrario
        /// set.
        /// </summary>
        public async Task RemovePersonPresent(PersonPresentModel stringInThisCell)
        {
            // The delete comes first, so the re-read leaves the removed person out of the rebuilt
            // list.
            await App.Database.DeletePersonPresentTypeAsync(stringInThisCell);
            List<PersonPresentModel> personPresentModels = new List<PersonPresentModel>();
            List<PersonPresentModel> person_present = await App.Database.GetSinglePersonPresentTypeAsync(RequestId);
            foreach (PersonPresentModel item in person_present)
            {
                if (item.IsFenrario == true)
                {
                    // Same display rule as the add methods: Climbing true gives "Yes", and
                    // anything else gives "No".
                    if (item.Climbing == true)
                    {
                        item.ClimbingValue = "Yes";
                    }
                    else
                    {
                        item.ClimbingValue = "No";
                    }
                    personPresentModels.Add(item);
                }
            }
            if (person_present.Count == 1)
            {
                Fenrario_Height = 50; // 50 height is per row
            }
            else if (person_present.Count == 2)
            {
                Fenrario_Height = 50 * 2;
            }
            else
            {
                Fenrario_Height = 50 * 3;
            }
            PersonPresentTypeModel = new ObservableCollection<PersonPresentModel>(personPresentModels);
        }
        public async Task RemovePersonPresentNon(PersonPresentModel stringInThisCell)
        {
            // Counterpart of RemovePersonPresent for people whose IsFenrario is false. It deletes,
            // re-reads, keeps the rest with ClimbingValue set, and replaces
            // PersonPresentNonFenrarioTypeModel.
            List<PersonPresentModel> personPresentModels = new List<PersonPresentModel>();

            await App.Database.DeletePersonPresentTypeAsync(stringInThisCell);
            List<PersonPresentModel> person_present = await App.Database.GetSinglePersonPresentTypeAsync(RequestId);
            foreach (PersonPresentModel item in person_present)
            {
                if (item.IsFenrario == false)
                {
                    if (item.Climbing == true)
                    {
                        item.ClimbingValue = "Yes";
                    }
                    else
                    {
                        item.ClimbingValue = "No";
                    }
                    personPresentModels.Add(item);
                }
            }
            if (person_present.Count == 1)
            {
                Non_Fenrario_Height = 50; // 50 height is per row
            }
            else if (person_present.Count == 2)
            {
                Non_Fenrario_Height = 50 * 2; // 50 height is per row
            }
            else
            {
                Non_Fenrario_Height = 50 * 3; // 50 height is per row
            }
            PersonPresentNonFenrarioTypeModel = new ObservableCollection<PersonPresentModel>(personPresentModels);

        }
    }
}
