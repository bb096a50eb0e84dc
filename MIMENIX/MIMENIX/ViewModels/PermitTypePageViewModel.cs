/*
 * Drives the permit list screens. It downloads permits and permit history through PermitService,
 * replaces the local SQLite data with them, and exposes the stored rows as observable collections
 * for binding. DownloadMasterData sets the order: fetch both lists, stop if the permit list is
 * null, wipe local data, save permits with their children, save history, then reload
 * PermitTypesLogs. The save methods show errors as toasts instead of throwing, so their callers
 * carry on. UpdateApp separately compares the installed version with the server's and can offer an
 * Android store update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MIMENIX.ConstantFile;
using MIMENIX.ModelClass;
using MIMENIX.Services.PermitService;
using MIMENIX_Web.Model;
using MIMENIX_Web.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace MIMENIX.ViewModels
{
    public class PermitTypePageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One row object reused by SaveMyPermitList. Each downloaded record's fields are copied
        /// onto this same instance before it is passed to SavePermitTypeAsync.
        /// </summary>
        PermitTypesTable permit;
        PermitHistory permitHistory;

        /// <summary>
        /// tBTModel, workDoneModel and personPresentModel are reused by SaveTBTData,
        /// SaveDetailsWorkDoneData and SavePersonPresentData, which rewrite their fields and set
        /// the key to 0 before every save.
        /// </summary>
        TBTModel tBTModel;
        WorkDoneModel workDoneModel;
        PersonPresentModel personPresentModel;
        PermitService _permitService;
        /// <summary>
        /// Only GetPermitTypeAsync touches this, and it only clears it.
        /// </summary>
        List<PermitTypesTable> permitTypesList;

        bool GetMasterData = false;
        ObservableCollection<PermitTypesTable> _PermitTypesLogs;
        ObservableCollection<PermitHistory> _PermitHistoryLogs;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The getter creates the collection on first read, so bindings and Clear never see null.
        /// Replacing it through the setter raises PropertyChanged, while Add and Clear notify
        /// through the collection itself.
        /// </summary>
        public ObservableCollection<PermitTypesTable> PermitTypesLogs
        {
            get
            {
                return _PermitTypesLogs != null ? _PermitTypesLogs : _PermitTypesLogs = new ObservableCollection<PermitTypesTable>();
            }
            set
            {
                _PermitTypesLogs = value;
                RaisePropertyChanged("PermitTypesLogs");
            }
        }

        /// <summary>
        /// Lazy creation and change notice work the same way as for PermitTypesLogs.
        /// </summary>
        public ObservableCollection<PermitHistory> PermitHistoryLogs
        {
            get
            {
                return _PermitHistoryLogs != null ? _PermitHistoryLogs : _PermitHistoryLogs = new ObservableCollection<PermitHistory>();
            }
            set
            {
                _PermitHistoryLogs = value;
                RaisePropertyChanged("PermitHistoryLogs");
            }
        }
        private void RaisePropertyChanged(string propertyName)
        {
            // check and make sure anyone is listening to this event
            if (PropertyChanged != null)
            {
                // if yes you want this event handler to fire
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Creates the service and the reusable model objects up front, leaving both log
        /// collections to their lazy getters.
        /// </summary>
        public PermitTypePageViewModel()
        {
            this.permit = new PermitTypesTable();
            tBTModel = new TBTModel();
            workDoneModel = new WorkDoneModel();
            personPresentModel = new PersonPresentModel();
            permitTypesList = new List<PermitTypesTable>();
            _permitService = new PermitService();
        }
        /// <summary>
        /// Because this is async void, callers cannot await it, and an exception from the load does
        /// not reach them. GetPermitTypeAsync loads every stored permit whatever status is passed.
        /// </summary>
        public async void UpdatePermitAsyncList()
        {
            await GetPermitTypeAsync("Permit Issued");
        }
        public ICommand OpenWebCommand { get; }
        /// <summary>
        /// Writes each downloaded permit and its children to local tables. For each record it
        /// copies the scalar fields, picks a color, and saves the permit row. It then saves the
        /// person, material photo, isolation, hub lock employee, work done, TBT, TBT photo, hub
        /// photo and LOTO photo records in that order. The first exception ends the loop, so later
        /// records are not saved, and the failure toast replaces the success toast.
        /// </summary>
        public async Task SaveMyPermitList(List<PemirtTypeApiDetailsModel> permits)
        {
            try
            {
                //Save Permit Types
                //Save Person Present Types
                //Save Material Lifting Photos Types
                //Save Isolation Equipment Types
                //Save Hub Lock Employee Types
                //Save WorkDone Types
                //Save TBT Types
                //Save TBT Photos Types
                PersonPresentModel personPresentModel = new PersonPresentModel();
                MaterialLiftingPhotosModel materialLiftingPhotosModel = new MaterialLiftingPhotosModel();
                IsolationEquipmentModel isolationEquipmentModel = new IsolationEquipmentModel();
                HUBLockEmployeeModel hUBLockEmployeeModel = new HUBLockEmployeeModel();
                WorkDoneModel workDoneModel = new WorkDoneModel();
                TBTModel tBTModel = new TBTModel();
                TBTPhotosModel tBTPhotosModel = new TBTPhotosModel();
                HUBPhotosModel hUBPhotosModel = new HUBPhotosModel();
                LOTOPhotosModel lOTOPhotosModel = new LOTOPhotosModel();
                // An empty list saves nothing but still reaches the success toast.
                foreach (var record in permits)
                {
                    permit.RequestID = record.RequestID;
                    permit.PermitNo = record.PermitNo;
                    permit.PermitType = record.PermitType;
                    permit.JobDescription = record.JobDescription;
                    permit.PermitApprover = record.PermitApprover;
                    permit.RequestedTime = record.RequestedTime;
                    permit.RequestedDate = record.RequestedDate;
                    permit.Validity = record.Validity;
                    permit.Description = record.Description;
                    permit.Location = record.Location;
                    permit.ValidityDuration = record.ValidityDuration;
                    permit.State = record.State;
                    permit.hazardDescription = record.hazardDescription;

                    permit.Area = record.Area;
                    permit.MainSite = record.MainSite;
                    permit.Status = record.Status;
                    permit.IssuedWorks = record.IssuedWorks;
                    permit.ComponentWorks = record.ComponentWorks;
                    permit.Hazards = record.Hazards;
                    permit.FRPLadder = record.FRPLadder;
                    permit.OverHeadCables = record.OverHeadCables;
                    permit.WinchOperation = record.WinchOperation;
                    permit.ToolBagAvl = record.ToolBagAvl;

                    permit.PermitStartDate = record.PermitStartDate;
                    permit.PermitStartTime = record.PermitStartTime;
                    permit.PermitExpiryDate = record.PermitExpiryDate;
                    permit.PermitExpiryTime = record.PermitExpiryTime;

                    permit.handProtectionPPE = record.handProtectionPPE;
                    permit.arcProtectivePPE = record.arcProtectivePPE;
                    permit.kvGlovesPPE = record.kvGlovesPPE;
                    permit.earthRodPPE = record.earthRodPPE;
                    permit.safetyBeltPPE = record.safetyBeltPPE;
                    permit.eyeFacePPE = record.eyeFacePPE;
                    permit.CreatedByUser = record.CreatedByUser;
                    permit.CreatedBy = record.CreatedBy;
                    permit.CreatedOn = record.CreatedOn;
                    permit.PermitStartDateTime = record.PermitStartDateTime;
                    permit.PermitExpiryStartDateTime = record.PermitExpiryStartDateTime;
                    permit.UpdatedBy = record.UpdatedBy;
                    permit.UpdatedDate = record.UpdatedDate;
                    permit.UpdatedByUser = record.UpdatedByUser;
                    permit.Instructions = record.Instructions;
                    permit.InstructionsToShow = record.InstructionsToShow;
                    // Issued permits get blue and closed ones black. Any other status leaves color
                    // as it already is on the shared row. Status must not be null, because Equals
                    // is called on it and a null throws into the catch.
                    if (record.Status.Equals("Permit Issued"))
                    {
                        permit.color = "Blue";
                    }
                    else if (record.Status.Equals("Permit Closed"))
                    {
                        permit.color = "Black";
                    }
                    await App.Database.SavePermitTypeAsync(this.permit);
                    foreach (var items in record.PersonPresents)
                    {
                        // A nonzero server ID is cleared to 0 before saving. The check only skips
                        // a write that would change nothing, since the value ends up 0 either way.
                        // Isolation equipment and hub lock employees below follow the same rule.
                        if (items.PersonPresentID != 0)
                            items.PersonPresentID = 0;

                        await App.Database.SavePersonPresentTypeAsync(items);
                    }
                    foreach (var items in record.MaterialLiftingPhotos)
                    {
                        // A photo with a FileName is marked synced, and one without keeps its
                        // incoming SyncedStatus. The TBT, hub and LOTO photo loops below apply the
                        // same rule.
                        if (items.FileName != null)
                        {
                            items.SyncedStatus = true;
                        }
                       
                        await App.Database.SaveMaterialLiftingPhotosTypeAsync(items);
                    }
                    foreach (var items in record.IsolationEquipment)
                    {
                        if (items.IsolationEquipmentID != 0)
                            items.IsolationEquipmentID = 0;

                        await App.Database.SaveIsolationAsync(items);
                    }
                    foreach (var items in record.HUBLockEmployees)
                    {
                        if (items.HUBLockEmployeeID != 0)
                            items.HUBLockEmployeeID = 0;

                        await App.Database.SaveHubLockEmployeeTypeAsync(items);
                    }

                    // These two single children keep their server IDs, unlike the list items
                    // above.
                    await App.Database.SaveDetailsWorkDoneTypeAsync(record.WorkDone);
                    await App.Database.SaveTBTTypeAsync(record.TBTModelData);
                    foreach (var items in record.TBTPhotosModel)
                    {
                        if (items.FileName != null)
                        {
                            items.SyncedStatus = true;
                        }
                       
                        await App.Database.SaveTBTPhotoTypeAsync(items);
                    }
                    foreach (var items in record.HUBPhotos)
                    {
                        if (items.FileName != null)
                        {
                            items.SyncedStatus = true;
                        }
                       
                        await App.Database.SaveHUBPhotoTypeAsync(items);
                    }
                    foreach (var items in record.LOTOPhotos)
                    {
                        if (items.FileName != null)
                        {
                            items.SyncedStatus = true;
                        }
                       
                        await App.Database.SaveLOTOPhotoTypeAsync(items);
                    }

                }
                // Shown only when every record and child has saved without an exception.
                UserDialogs.Instance.Toast(ConstantData.MasterSync, TimeSpan.FromSeconds(3));

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(ConstantData.MasterSyncFailed + ex.Message, TimeSpan.FromSeconds(5));
            }
        }
        /// <summary>
        /// Same copy as SaveMyPermitList, but into PermitHistory rows and without any child lists.
        /// A new PermitHistory is built for each record, so no field carries over from the record
        /// before.
        /// </summary>
        public async Task SaveMyPermitHistoryList(List<PemirtTypeApiDetailsModel> permits)
        {
            try
            {
                PersonPresentModel personPresentModel = new PersonPresentModel();
                MaterialLiftingPhotosModel materialLiftingPhotosModel = new MaterialLiftingPhotosModel();
                IsolationEquipmentModel isolationEquipmentModel = new IsolationEquipmentModel();
                HUBLockEmployeeModel hUBLockEmployeeModel = new HUBLockEmployeeModel();
                WorkDoneModel workDoneModel = new WorkDoneModel();
                TBTModel tBTModel = new TBTModel();
                TBTPhotosModel tBTPhotosModel = new TBTPhotosModel();
                HUBPhotosModel hUBPhotosModel = new HUBPhotosModel();
                LOTOPhotosModel lOTOPhotosModel = new LOTOPhotosModel();
                foreach (var record in permits)
                {
                    PermitHistory permit = new PermitHistory();
                    permit.RequestID = record.RequestID;
                    permit.PermitNo = record.PermitNo;
                    permit.PermitType = record.PermitType;
                    permit.JobDescription = record.JobDescription;
                    permit.PermitApprover = record.PermitApprover;
                    permit.RequestedTime = record.RequestedTime;
                    permit.RequestedDate = record.RequestedDate;
                    permit.Validity = record.Validity;
                    permit.Description = record.Description;
                    permit.Location = record.Location;
                    permit.ValidityDuration = record.ValidityDuration;
                    permit.State = record.State;
                    permit.hazardDescription = record.hazardDescription;

                    permit.Area = record.Area;
                    permit.MainSite = record.MainSite;
                    permit.Status = record.Status;
                    permit.IssuedWorks = record.IssuedWorks;
                    permit.ComponentWorks = record.ComponentWorks;
                    permit.Hazards = record.Hazards;
                    permit.FRPLadder = record.FRPLadder;
                    permit.OverHeadCables = record.OverHeadCables;
                    permit.WinchOperation = record.WinchOperation;
                    permit.PermitStartDate = record.PermitStartDate;
                    permit.PermitStartTime = record.PermitStartTime;
                    permit.PermitExpiryDate = record.PermitExpiryDate;
                    permit.PermitExpiryTime = record.PermitExpiryTime;
                    permit.handProtectionPPE = record.handProtectionPPE;
                    permit.arcProtectivePPE = record.arcProtectivePPE;
                    permit.kvGlovesPPE = record.kvGlovesPPE;
                    permit.earthRodPPE = record.earthRodPPE;
                    permit.safetyBeltPPE = record.safetyBeltPPE;
                    permit.eyeFacePPE = record.eyeFacePPE;
                    permit.CreatedByUser = record.CreatedByUser;
                    permit.CreatedBy = record.CreatedBy;
                    permit.CreatedOn = record.CreatedOn;
                    permit.PermitStartDateTime = record.PermitStartDateTime;
                    permit.PermitExpiryStartDateTime = record.PermitExpiryStartDateTime;
                    permit.UpdatedBy = record.UpdatedBy;
                    permit.UpdatedDate = record.UpdatedDate;
                    permit.UpdatedByUser = record.UpdatedByUser;
                    permit.Instructions = record.Instructions;
                    permit.InstructionsToShow = record.InstructionsToShow;
                    // Colors follow the same rule as the permit list, and a null Status throws
                    // into the catch here as well.
                    if (record.Status.Equals("Permit Issued"))
                    {
                        permit.color = "Blue";
                    }
                    else if (record.Status.Equals("Permit Closed"))
                    {
                        permit.color = "Black";
                    }
                    // Only the permit row is saved, so history entries have no local children.
                    await App.Database.SavePermitHistoryAsync(permit);


                }
                UserDialogs.Instance.Toast(ConstantData.MasterSync, TimeSpan.FromSeconds(3));

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(ConstantData.MasterSyncFailed + ex.Message, TimeSpan.FromSeconds(5));
            }
        }
        /// <summary>
        /// Saves a placeholder TBT row for one request. Text fields get the literal string "null"
        /// rather than a null reference, every checklist flag is false, CreatedBy is 0 and the time
        /// is now.
        /// </summary>
        public async Task SaveTBTData(int RequestID)
        {
            try
            {
                tBTModel.TBTID = 0;
                tBTModel.RequestID = RequestID;
                tBTModel.OtherIssue = "null";
                tBTModel.HUBLock = false;
                tBTModel.IsolationNotRequired = false;
                tBTModel.TBTHeld = "null";
                tBTModel.ssra = false;
                tBTModel.swms = false;
                tBTModel.sov = false;
                tBTModel.oepl = false;
                tBTModel.trac = false;
                tBTModel.hw = false;
                tBTModel.cs = false;
                tBTModel.esl = false;
                tBTModel.pir = false;
                tBTModel.mh = false;
                tBTModel.pra = false;

                tBTModel.hk = false;
                tBTModel.CreatedBy = 0;
                tBTModel.CreatedOn = DateTime.Now;
                await App.Database.SaveTBTTypeAsync(tBTModel);

            }
            catch (Exception ex)
            {
                // Uses the master sync failure text, so this error looks the same as a failed
                // download save.
                UserDialogs.Instance.Toast(ConstantData.MasterSyncFailed + ex.Message, TimeSpan.FromSeconds(5));
            }
        }
        /// <summary>
        /// Placeholder work-done row for one request, using the same "null" strings, false flags,
        /// CreatedBy 0 and current time as SaveTBTData.
        /// </summary>
        public async Task SaveDetailsWorkDoneData(int RequestID)
        {
            try
            {
                workDoneModel.WorkDoneID = 0;
                workDoneModel.RequestID = RequestID;
                workDoneModel.PermitAcceptedBy = "null";

                workDoneModel.SAPOrderNo = "null";
                workDoneModel.WTGStartTime = "null";
                workDoneModel.WTGStopTime = "null";
                workDoneModel.DetailsOfWorkDone = "null";
                workDoneModel.WorkSatCompleted = false;
                workDoneModel.WorkAreaReleased = false;
                workDoneModel.WorkNotFinished = false;
                workDoneModel.WorkSuspended = false;
                workDoneModel.OtherReason = "null";
                workDoneModel.CreatedBy = 0;
                workDoneModel.CreatedOn = DateTime.Now;
                await App.Database.SaveDetailsWorkDoneTypeAsync(workDoneModel);

            }
            catch (Exception ex)
            {
                // SavePersonPresentData shows this same text on failure.
                UserDialogs.Instance.Toast("Work Done Permit List Data Issue : " + ex.Message, TimeSpan.FromSeconds(5));
            }
        }
        /// <summary>
        /// Placeholder person-present row for one request, with "null" text fields and Climbing and
        /// IsFenrario set to false.
        /// </summary>
        public async Task SavePersonPresentData(int RequestID)
        {
            try
            {
                personPresentModel.PersonPresentID = 0;
                personPresentModel.RequestID = RequestID;
                personPresentModel.EmployeeDetails = "null";
                personPresentModel.EmployeeDescription = "null";
                personPresentModel.AgencyName = "null";
                personPresentModel.Climbing = false;
                personPresentModel.IsFenrario = false;
                personPresentModel.CreatedBy = 0;
                personPresentModel.CreatedOn = DateTime.Now;

                await App.Database.SavePersonPresentTypeAsync(personPresentModel);

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Work Done Permit List Data Issue : " + ex.Message, TimeSpan.FromSeconds(5));
            }
        }


        /// <summary>
        /// Refills PermitTypesLogs from every stored permit while a loading overlay is shown.
        /// Disposing the using block closes the overlay, including when an exception is thrown. The
        /// method always returns null, so callers read the result from PermitTypesLogs.
        /// </summary>
        public async Task<List<PermitTypesTable>> GetPermitTypeAsync(string status)
        {
            using (UserDialogs.Instance.Loading("Loading Data", null, null, true, MaskType.None))
            {
                var storedPermits = await App.Database.GetPermitTypeAsync();
                // Both lists are cleared before refilling, so repeated calls replace the rows
                // instead of appending them.
                permitTypesList.Clear();
                PermitTypesLogs.Clear();

                foreach (PermitTypesTable record in storedPermits)
                {
                    PermitTypesLogs.Add(record);
                }



                return null;
            }

        }
        /// <summary>
        /// Refills PermitHistoryLogs from every stored history row under the same overlay, and also
        /// always returns null.
        /// </summary>
        public async Task<List<PermitTypesTable>> GetPermitHistoryAsync(string status)
        {
            using (UserDialogs.Instance.Loading("Loading Data", null, null, true, MaskType.None))
            {
                var storedHistory = await App.Database.GetPermitHistoryAsync();

                PermitHistoryLogs.Clear();

                foreach (PermitHistory record in storedHistory)
                {
                    PermitHistoryLogs.Add(record);
                }

                return null;
            }

        }
        /// <summary>
        /// A failed delete shows a toast and returns normally, so DownloadMasterData goes on to
        /// save over whatever remains.
        /// </summary>
        public async Task DeleteAllLocalDBData()
        {
            try
            {
                await App.Database.DeleteAllLocalDataAsync();

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Data Delete Issue : " + ex.Message, TimeSpan.FromSeconds(5));
            }
        }
        /// <summary>
        /// Returns false only when the permit list fetch gives null, and it does so before anything
        /// local is deleted. A null history list is accepted and just not saved. Because the delete
        /// and save methods catch their own errors, the method returns true even if a save failed
        /// partway.
        /// </summary>
        public async Task<bool> DownloadMasterData()
        {
            using (UserDialogs.Instance.Loading("Master Data Syncing...", null, null, true, MaskType.None))
            {
                // Cleared at the start of every attempt, including one that returns false.
                Preferences.Set("Master_Sync", false);
                PermitService permitService = new PermitService();
                var Data = await permitService.GetPermitListData();
                // Both lists are fetched before any check, so a null permit list returns only
                // after two calls to the service.
                var HistoryData = await permitService.GetPermitHistoryListData();
                if (Data == null)
                {
                    return false;
                }
                Console.WriteLine(Data);
                // Local data is wiped only after a non-null permit list has arrived, so a failed
                // fetch leaves the old rows in place.
                await DeleteAllLocalDBData();
                await SaveMyPermitList(Data);
                if (HistoryData != null)
                {
                    await SaveMyPermitHistoryList(HistoryData);
                }
                // Reloads the bound list so the screen shows the freshly saved permits.
                await GetPermitTypeAsync("Permit Issued");
                return true;

            }
        }

        /// <summary>
        /// Returns true only on Android, when the server's VersionName parses to a higher version
        /// than the installed one, after it shows an alert whose button opens the store page. A
        /// null data, an unparsable version, any exception, iOS or any other platform all give
        /// false.
        /// </summary>
        public async Task<bool> UpdateApp()
        {
            try
            {

                var updateApp = await _permitService.UpdateApp();
                // If the reply itself is null, this line throws; the catch below handles it and
                // the method returns false.
                if (updateApp.data == null)
                {
                    return false;
                }

                string appVersion = AppInfo.Version.ToString();
                string restVersion = AppInfo.Version.ToString();
                // Versions are compared part by part, so "1.2.3" is read and "1.10" is higher
                // than "1.9".
                Version appversion = Version.Parse(appVersion);
                Version restversion = Version.Parse(restVersion);
                if (Device.RuntimePlatform == "Android")
                {
                    // Example: an installed 1.0.5 against a server "1.1" compares minor 0 with 1,
                    // so the prompt shows. An installed 1.1.0 against "1.1" gives no prompt,
                    // because a Version with no build part sorts below one whose build is 0.
                    if (appversion < Version.Parse(updateApp.data.VersionName))
                    {
                        // The alert is not awaited, so true is returned while it is still on
                        // screen. The store opens only when the user taps Update.
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Message = ConstantData.UpdateApp,
                            OkText = "Update",
                            Title = "FENRARIO eMIMENIX Update",
                            OnAction = async () =>
                            {
                                string androidAppLink=string.Empty;
                                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.xam.fenrario.mimenix"));
                            }
                        });
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {

            }
            // Reached from the empty iOS branch and after any caught exception.
            return false;
        }

    }

}
