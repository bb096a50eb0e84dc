/*
 * Handles the work-done stage of a permit request page. Two button handlers read the toolbox-talk,
 * isolation, hub-lock, person-present and photo records stored in App.Database for Request_ID and
 * check them against the visibility flags on the view model _vm. If the checks pass, they save the
 * TBT data and then the work-done data through _vm; the submit variant also offers a server sync
 * when a connection exists and marks the local permit row "Work Completed". Camera handlers take a
 * rear-camera photo, read it into bytes, name it from DomainID, Request_ID and the current time,
 * and pass it to _vm for the TBT, material-lifting, hub or LOTO list. Remove and item-click
 * handlers do nothing unless _vm.IsEnableEditing is true, and view handlers open a stored image
 * path in a popup.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using MIMENIX;
using MIMENIX.ConstantFile;
using MIMENIX.custom_view;
using MIMENIX.ModelClass;
using MIMENIX.Services;
using MIMENIX_Web.Model;
using MIMENIX_Web.Models;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using TMS_New.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    public partial class DomesticRequest : ContentPage, IDateTimeSelected
    {
        /// <summary>
        /// Saves TBT and work-done data locally without syncing. Every check shows an alert and
        /// returns before anything is saved, except the work-done checks, which run after the TBT
        /// data is already saved.
        /// </summary>
        private async void WorkDoneCommand(object sender, EventArgs e)
        {
            try
            {
                // All seven lists are loaded up front for the current Request_ID, so the checks
                // below see what the photo and detail handlers have already stored.
                List<MIMENIX_Web.Models.MaterialLiftingPhotosModel> materialData = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(Request_ID);
                List<TBTPhotosModel> tbtPhoto = await App.Database.GetSingleTBTPhotoTypeAsync(Request_ID);
                List<IsolationEquipmentModel> isolationData = await App.Database.GetSingleIsolationTypeAsync(Request_ID);
                List<PersonPresentModel> personPresent = await App.Database.GetSinglePersonPresentTypeAsync(Request_ID);
                List<HUBLockEmployeeModel> hub = await App.Database.GetSingleHubLockEmployeeTypeAsync(Request_ID);
                List<HUBPhotosModel> hubPhoto = await App.Database.GetSingleHUBPhotoTypeAsync(Request_ID);
                List<LOTOPhotosModel> loto = await App.Database.GetSingleLOTOPhotoTypeAsync(Request_ID);

                // heldTBT is set to "Yes" here on every run, so tbt.TBTHeld is written as "Yes"
                // further down.
                heldTBT = "Yes";


                if (heldTBT == null)
                {
                    tbt.OtherIssue = tbt_comment.Text;
                }

                // Rejects the request when none of the twelve topic flags on tbt is set. A single
                // true flag, such as tbt.hk alone, is enough to pass.
                if (tbt.ssra == false && tbt.cs == false && tbt.swms == false && tbt.esl == false && tbt.sov == false && tbt.pir == false && tbt.oepl == false && tbt.mh == false && tbt.trac == false && tbt.pra == false && tbt.hw == false && tbt.hk == false)
                {
                    UserDialogs.Instance.Alert("Atleast one TBT topic coverd is required", "Alert", "OK");
                    return;
                }


                // At least one TBT photo row must exist for this request, whatever the visibility
                // flags say.
                if (tbtPhoto.Count < 1 || tbtPhoto == null)
                {
                    UserDialogs.Instance.Alert("Must capture one images of tool box talk photo", "TBT Images", "OK");
                    return;
                }

                // Isolation equipment rows are required only while the isolation section is
                // visible. With IsolationVisible false, an empty list passes.
                if ((_vm.IsolationVisible == true && isolationData.Count < 1) || isolationData == null)
                {

                    UserDialogs.Instance.Alert("One Employe and description are required for Isolation", "Isolation", "OK");
                    return;
                }

                // Hub-lock employee rows are required only while the hub section is visible.
                if ((_vm.HubVisible == true && hub.Count < 1) || hub == null)
                {
                    UserDialogs.Instance.Alert("One Employe and description are required for hub lock", "Hub Lock", "OK");
                    return;

                }
                // Person-present records need a count of at least two. For example, one stored
                // person gives 1 < 2, so the alert is shown.
                if (personPresent.Count < 2 || personPresent == null)
                {
                    UserDialogs.Instance.Alert("Two person present details are required", "Person Present", "OK");
                    return;


                }

                // Hub photos are tied to HubVisible in the same way as the hub employee check
                // above.
                if ((_vm.HubVisible == true && hubPhoto.Count < 1) || hubPhoto == null)
                {
                    UserDialogs.Instance.Alert("One Image is required for hub lock", "Hub Lock", "OK");
                    return;

                }

                // LOTO photos are tied to the isolation section rather than to a LOTO flag of
                // their own.
                if ((_vm.IsolationVisible == true && loto.Count < 1) || loto == null)
                {
                    UserDialogs.Instance.Alert("One Image is required for ", "Loto Photo", "OK");
                    return;

                }
                // TBT fields are copied from the page and saved before the work-done fields are
                // validated. A later work-done rejection therefore still leaves this TBT record
                // saved.
                tbt.TBTHeld = heldTBT;
                tbt.OtherIssue = tbt_comment.Text;
                await _vm.saveTbtData(tbt);


                // Whatever this branch assigns, the SAPOrderNo line a few lines below overwrites
                // it with the entry's text.
                if (dwd_sap_number.Text == null)
                {
                    work.SAPOrderNo = dwd_sap_number.Text;
                }
                else
                {
                    work.SAPOrderNo = dwd_sap_number.Placeholder;
                }

                // The work-done model is filled directly from the page's entry controls.
                work.PermitAcceptedBy = dwd_permit_name.Text;
                work.SAPOrderNo = dwd_sap_number.Text;

                // A missing stop or start time is filled with the current time in the same
                // "dd-MM-yyyy HH:mm:ss" format that ParseExact expects below. If both are empty,
                // only the stop time is filled, and the null start time makes ParseExact throw.
                if (Work_WTG_Stop_Date.Text == null)
                {
                    work.WTGStopTime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss");
                    work.WTGStartTime = Work_WTG_Start_Date.Text;
                }
                else if (Work_WTG_Start_Date.Text == null)
                {
                    // Stop time comes from the entry and start time becomes now, so start is later
                    // than stop unless the stop entry is in the future.
                    work.WTGStopTime = Work_WTG_Stop_Date.Text;
                    work.WTGStartTime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss");
                }
                else
                {
                    work.WTGStopTime = Work_WTG_Stop_Date.Text;
                    work.WTGStartTime = Work_WTG_Start_Date.Text;
                }

                // The second comment box feeds DetailsOfWorkDone and the first feeds OtherReason.
                work.DetailsOfWorkDone = dwd_comment_two.Text;
                work.OtherReason = dwd_comment_one.Text;
                // Both strings must match "dd-MM-yyyy HH:mm:ss" exactly. A null or differently
                // formatted value throws here, and the catch block shows the message as a toast.
                DateTime stopTime = DateTime.ParseExact(work.WTGStopTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.CurrentCulture);
                DateTime startTime = DateTime.ParseExact(work.WTGStartTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.CurrentCulture);

                // Here the SAP order number must be at least 8 characters long (length greater
                // than 7). A 7-character value such as "1234567" is rejected.
                if (work.SAPOrderNo == null || work.SAPOrderNo.Length <= 7)
                {
                    UserDialogs.Instance.Alert("SAP order number is required and must be 8 digit number", "Work Done", "OK");
                    return;
                }
                else if (work.WTGStopTime.Equals("00:00:00"))
                {
                    // Both time checks compare the full stored string with "00:00:00".
                    UserDialogs.Instance.Alert("WTG stop time is requried", "Work Done", "OK");
                    return;
                }
                else if (work.WTGStartTime.Equals("00:00:00"))
                {
                    UserDialogs.Instance.Alert("WTG start time is requried", "Work Done", "OK");
                    return;
                }
                else if (stopTime > startTime)
                {
                    // The work is rejected when stop is later than start. For example, stop
                    // 09:30:00 and start 11:15:00 on the same day passes, while the reverse order
                    // is refused.
                    UserDialogs.Instance.Alert("Start time cannot be lesser then stop time", "Work Done", "OK");
                    return;
                }

                else if ((_vm.TBTWinchYes == true && materialData.Count < 1) || materialData == null)
                {
                    // A material-lifting photo is required only when _vm.TBTWinchYes is true.
                    UserDialogs.Instance.Alert("One material lifting photo are required", "Material Lifting Photo", "OK");
                    return;
                }
                // Reached only when every check passed. After this, editing of the submit section
                // is enabled and a local-save toast is shown.
                await _vm.saveWorkDoneData(work);



                _vm.IsWorkDoneSubmitEnableEditing = true;
                UserDialogs.Instance.Toast(ConstantData.WorkDoneLocal, TimeSpan.FromSeconds(3));




            }
            catch (Exception ex)
            {
                // Any exception from the database reads, the view-model saves or date parsing ends
                // here as a toast with the exception message, and nothing after the failing step
                // runs.
                UserDialogs.Instance.Toast("Work Done Save : " + ex.Message, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Runs the same validation and local saves as WorkDoneCommand, with two differences: it
        /// uses the entered times as they are, without filling in now, and it accepts a shorter SAP
        /// number. It then offers to send the work-done data to the server.
        /// </summary>
        private async void WorkDoneSubmitCommand(object sender, EventArgs e)
        {

            try
            {
                // The same seven per-request lists are read again, so photos or persons added
                // since the last save are counted.
                List<MIMENIX_Web.Models.MaterialLiftingPhotosModel> materialData = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(Request_ID);
                List<TBTPhotosModel> tbtPhoto = await App.Database.GetSingleTBTPhotoTypeAsync(Request_ID);
                List<IsolationEquipmentModel> isolationData = await App.Database.GetSingleIsolationTypeAsync(Request_ID);
                List<PersonPresentModel> personPresent = await App.Database.GetSinglePersonPresentTypeAsync(Request_ID);
                List<HUBLockEmployeeModel> hub = await App.Database.GetSingleHubLockEmployeeTypeAsync(Request_ID);
                List<HUBPhotosModel> hubPhoto = await App.Database.GetSingleHUBPhotoTypeAsync(Request_ID);
                List<LOTOPhotosModel> loto = await App.Database.GetSingleLOTOPhotoTypeAsync(Request_ID);

                // heldTBT is again fixed to "Yes" before it is copied into tbt.TBTHeld.
                heldTBT = "Yes";


                if (heldTBT == null)
                {
                    tbt.OtherIssue = tbt_comment.Text;
                }

                // The same rule applies: at least one of the twelve topic flags must be true.
                if (tbt.ssra == false && tbt.cs == false && tbt.swms == false && tbt.esl == false && tbt.sov == false && tbt.pir == false && tbt.oepl == false && tbt.mh == false && tbt.trac == false && tbt.pra == false && tbt.hw == false && tbt.hk == false)
                {
                    UserDialogs.Instance.Alert("Atleast one TBT topic coverd is required", "Alert", "OK");
                    return;
                }


                // The TBT photo requirement is unconditional here too.
                if (tbtPhoto.Count < 1 || tbtPhoto == null)
                {
                    UserDialogs.Instance.Alert("Must capture one images of tool box talk photo", "TBT Images", "OK");
                    return;
                }

                // Isolation rows are required only while IsolationVisible is true.
                if ((_vm.IsolationVisible == true && isolationData.Count < 1) || isolationData == null)
                {

                    UserDialogs.Instance.Alert("One Employe and description are required for Isolation", "Isolation", "OK");
                    return;
                }

                // Hub employee rows are required only while HubVisible is true.
                if ((_vm.HubVisible == true && hub.Count < 1) || hub == null)
                {
                    UserDialogs.Instance.Alert("One Employe and description are required for hub lock", "Hub Lock", "OK");
                    return;

                }
                // At least two person-present records are needed before submitting.
                if (personPresent.Count < 2 || personPresent == null)
                {
                    UserDialogs.Instance.Alert("Two person present details are required", "Person Present", "OK");
                    return;


                }

                // Hub photos are required only while HubVisible is true.
                if ((_vm.HubVisible == true && hubPhoto.Count < 1) || hubPhoto == null)
                {
                    UserDialogs.Instance.Alert("One Image is required for hub lock", "Hub Lock", "OK");
                    return;

                }

                // LOTO photos are required only while IsolationVisible is true.
                if ((_vm.IsolationVisible == true && loto.Count < 1) || loto == null)
                {
                    UserDialogs.Instance.Alert("One Image is required for ", "Loto Photo", "OK");
                    return;

                }
                // TBT data is saved before the work-done checks, the same order as in
                // WorkDoneCommand.
                tbt.TBTHeld = heldTBT;
                tbt.OtherIssue = tbt_comment.Text;
                await _vm.saveTbtData(tbt);

                // Any value set by this branch is replaced by the direct assignment from
                // dwd_sap_number.Text below.
                if (dwd_sap_number.Text == null)
                {
                    work.SAPOrderNo = dwd_sap_number.Text;
                }
                else
                {
                    work.SAPOrderNo = dwd_sap_number.Placeholder;
                }

                work.PermitAcceptedBy = dwd_permit_name.Text;
                work.SAPOrderNo = dwd_sap_number.Text;
                // Unlike WorkDoneCommand, empty time entries are not replaced with the current
                // time, so a null entry reaches ParseExact and ends in the catch block.
                work.WTGStopTime = Work_WTG_Stop_Date.Text;
                work.WTGStartTime = Work_WTG_Start_Date.Text;
                work.DetailsOfWorkDone = dwd_comment_two.Text;
                work.OtherReason = dwd_comment_one.Text;
                // Both values must be exactly "dd-MM-yyyy HH:mm:ss"; a parse failure is reported
                // by the catch toast.
                DateTime stopTime = DateTime.ParseExact(work.WTGStopTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.CurrentCulture);
                DateTime startTime = DateTime.ParseExact(work.WTGStartTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.CurrentCulture);

                // The submit path requires at least 6 characters (length greater than 5), so
                // "12345" is rejected while "123456" passes.
                if (work.SAPOrderNo == null || work.SAPOrderNo.Length <= 5)
                {
                    UserDialogs.Instance.Alert("SAP order number is required and must be 6 digit number", "Work Done", "OK");
                    return;
                }
                else if (work.WTGStopTime.Equals("00:00:00"))
                {
                    UserDialogs.Instance.Alert("WTG stop time is requried", "Work Done", "OK");
                    return;
                }
                else if (work.WTGStartTime.Equals("00:00:00"))
                {
                    UserDialogs.Instance.Alert("WTG start time is requried", "Work Done", "OK");
                    return;
                }
                else if (stopTime > startTime)
                {
                    // A stop time later than the start time blocks the submit.
                    UserDialogs.Instance.Alert("Start time cannot be lesser then stop time", "Work Done", "OK");
                    return;
                }

                else if ((_vm.TBTWinchYes == true && materialData.Count < 1) || materialData == null)
                {
                    // A material-lifting photo is required only when TBTWinchYes is true.
                    UserDialogs.Instance.Alert("One material lifting photo are required", "Material Lifting Photo", "OK");
                    return;
                }
                // Work-done data is saved locally before any network step, so it stays stored
                // whether or not the sync below runs or succeeds.
                await _vm.saveWorkDoneData(work);

                // Without a connection the user gets only a toast; the local save above still
                // stands.
                if (CrossConnectivity.Current.IsConnected == true)
                {

                    // Syncing is optional. Choosing Cancel leaves the data saved locally and shows
                    // the local-save toast.
                    if (await DisplayAlert("Sync", "Do you want to sync work done data", "Ok", "Cancel"))
                    {
                        // The view model sends the "Work" stage for this Request_ID. A false
                        // result means the server did not accept it, and the local permit status
                        // is left unchanged.
                        if (await _vm.SendPermitData("Work", Request_ID, false))
                        {
                            // Takes the first permit row returned for this request. An empty
                            // result throws on [0], which the catch reports as a toast.
                            PermitTypesTable permit = (await App.Database.GetSinglePermitTypeAsync(Request_ID))[0];
                            // The local status changes to "Work Completed" only after the server
                            // send succeeded, and the row is written back to the database before
                            // the next step is shown.
                            permit.Status = "Work Completed";
                            await App.Database.UpdatePermitTypeAsync(permit);


                            // Making the next submit visible depends on the successful send and
                            // the status update above.
                            _vm.IsSubmitVisiable = true;

                        }
                        else
                        {
                            UserDialogs.Instance.Toast("Work Done status not updated to server due to server issue but save locally", TimeSpan.FromSeconds(3));
                        }

                    }
                    else
                    {
                        UserDialogs.Instance.Toast(ConstantData.WorkDoneLocal, TimeSpan.FromSeconds(3));
                    }

                }
                else
                {
                    UserDialogs.Instance.Toast(ConstantData.InternrtConnectionOff, TimeSpan.FromSeconds(3));
                }
            }
            catch (Exception ex)
            {
                // Reports any failure in reading, validating, parsing, saving or syncing as a
                // toast.
                UserDialogs.Instance.Toast("Work Done Save : " + ex.Message, TimeSpan.FromSeconds(3));
            }
        }

        private void PersonPresentCommand(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Takes a TBT photo with the camera and stores it through the view model for the current
        /// request.
        /// </summary>
        private async void OnImageTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            try
            {
                TBTPhotosModel photo = new TBTPhotosModel();
                // The current TBT photos are counted before capture, and the count is kept in
                // Tbt_Image_Count.
                List<TBTPhotosModel> images = await App.Database.GetSingleTBTPhotoTypeAsync(Request_ID);

                Tbt_Image_Count = images.Count;

                // The media plugin is initialized before its capability flags are read.
                await CrossMedia.Current.Initialize();

                // The handler stops only when both taking and picking photos are unsupported,
                // although this handler only ever takes a photo.
                if (!CrossMedia.Current.IsTakePhotoSupported && !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Alert", "Photo Capture and Pick Not Supported", "OK");
                    return;
                }

                // Photos are taken with the rear camera, kept out of the device album, placed in
                // the "MIMENIX" directory, and saved at compression quality 20.
                var options = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Rear,
                    SaveToAlbum = false,
                    Directory = "MIMENIX",
                    Name = DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + "_DemoName.jpg",
                    CompressionQuality = 20
                };
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(options);

                // A null file means no photo was produced, such as when capture is cancelled, and
                // nothing is saved.
                if (file == null)
                {
                    return;
                }

                // The whole photo is copied into a MemoryStream so its bytes can be stored in the
                // model's Content field. The using blocks dispose both streams afterwards.
                byte[] imageByte;
                using (var ms = new MemoryStream())
                using (var stream = file.GetStream())
                {
                    stream.CopyTo(ms);
                    imageByte = ms.ToArray();
                }
                // ImagePathName keeps the device path of the captured file, and ShowTBTImage later
                // opens this path.
                photo.RequestID = Request_ID;
                photo.ImagePathName = file.Path;
                // The stored name is DomainID, Request_ID and the capture time joined by
                // underscores, with a ".png" extension even though the camera file is named
                // ".jpg".
                photo.FileName = DomainID + "_" + Request_ID.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + ".png";
                // Spaces, hyphens, colons and slashes are replaced with underscores, so characters
                // like these in DomainID do not end up in the file name.
                photo.FileName = photo.FileName.Replace(" ", "_").Replace("-", "_").Replace(":", "_").Replace("/","_");
                photo.Content = imageByte;

                // The call is not awaited, so the handler finishes without waiting for the save to
                // complete.
                _vm.saveTbtPhotoData(photo);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Image Data Failed : " + ex.Message, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Captures and stores a material-lifting photo using the same steps as the TBT photo
        /// handler.
        /// </summary>
        private async void OnMaterialImageTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            try
            {
                MIMENIX_Web.Models.MaterialLiftingPhotosModel material = new MIMENIX_Web.Models.MaterialLiftingPhotosModel();

                List<MIMENIX_Web.Models.MaterialLiftingPhotosModel> images = await App.Database.GetSingleMaterialLiftingPhotosTypeAsync(Request_ID);

                // The existing count of material-lifting photos is stored in Material_Image_Count.
                Material_Image_Count = images.Count;

                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsTakePhotoSupported && !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Alert", "Photo Capture and Pick Not Supported", "OK");
                    return;
                }

                // Uses the same capture settings as the TBT photo: rear camera, no album copy and
                // quality 20.
                var options = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Rear,
                    SaveToAlbum = false,
                    Directory = "MIMENIX",
                    Name = DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + "_DemoName.jpg",
                    CompressionQuality = 20
                };
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(options);

                if (file == null)
                {
                    return;
                }

                byte[] imageByte;
                using (var ms = new MemoryStream())
                using (var stream = file.GetStream())
                {
                    stream.CopyTo(ms);
                    imageByte = ms.ToArray();
                }
                // The record is linked to the current request and keeps both the device path and
                // the in-memory bytes.
                material.RequestID = Request_ID;
                material.ImagePathName = file.Path;
                material.FileName = DomainID + "_" + Request_ID.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + ".png";
                // Uses the same underscore replacement as the TBT photo name, including slashes.
                material.FileName = material.FileName.Replace(" ", "_").Replace("-", "_").Replace(":", "_").Replace("/", "_");
                material.Content = imageByte;

                // Passes the photo to the view model's material-lifting list without awaiting the
                // call.
                _vm.saveMaterialPhotoData(material);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Image Data Failed : " + ex.Message, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Removes a TBT photo from the view model after the user confirms, and does nothing while
        /// editing is disabled.
        /// </summary>
        private async void OnRemoveImage(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                // The tapped Image's BindingContext must be a TBTPhotosModel; any other type makes
                // the cast throw.
                var stringInThisCell = (TBTPhotosModel)((Image)sender).BindingContext;

                // The confirmation dialog runs on the main thread through the application's main
                // page. The removal happens inside the callback, only after OK is pressed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Are you sure want to remove attached image", "OK", "Cancel"))
                    {
                        _vm.RemoveCaptureImages(stringInThisCell);
                    }
                });

            }
        }

        /// <summary>
        /// Follows the same confirm-then-remove pattern, for material-lifting photos.
        /// </summary>
        private async void OnRemoveMaterialImage(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                var stringInThisCell = (MIMENIX_Web.Models.MaterialLiftingPhotosModel)((Image)sender).BindingContext;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Are you sure want to remove attached image", "OK", "Cancel"))
                    {
                        _vm.RemoveMaterialLiftingCaptureImages(stringInThisCell);
                    }
                });
            }
        }

        /// <summary>
        /// Removes a person-present entry through RemovePersonPresent after confirmation, only
        /// while editing is enabled.
        /// </summary>
        private async void OnRemovePersons(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                var stringInThisCell = (PersonPresentModel)((Image)sender).BindingContext;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Are you sure want to remove this detail?", "OK", "Cancel"))
                    {
                        _vm.RemovePersonPresent(stringInThisCell);
                    }
                });

            }
        }

        /// <summary>
        /// Removes a person-present entry from the second list through RemovePersonPresentNon,
        /// under the same editing and confirmation rules.
        /// </summary>
        private async void OnRemovePersonsNon(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                var stringInThisCell = (PersonPresentModel)((Image)sender).BindingContext;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Are you sure want to remove this detail?", "OK", "Cancel"))
                    {
                        _vm.RemovePersonPresentNon(stringInThisCell);
                    }
                });

            }
        }

        /// <summary>
        /// Opens the edit popup for a person-present row when editing is enabled.
        /// </summary>
        private async void OnPersonPresentItemClick(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                var stringInThisCell = (PersonPresentModel)((Label)sender).BindingContext;

                // The popup is built for _vm.RequestId with the tapped record, and this page is
                // stored in obj before the popup may be shown.
                var popup = new PersonPresentDetailPopup(true, _vm.RequestId, stringInThisCell);
                obj = this;
                // Only records with a PersonPresentIndexing above zero open the popup; a value of
                // 0 or below leaves the tap with no effect.
                if (stringInThisCell.PersonPresentIndexing > 0)
                {
                    await PopupNavigation.PushAsync(popup);
                }


            }
        }

        /// <summary>
        /// Follows the same pattern as OnPersonPresentItemClick, but uses
        /// PersonPresentNonDetailPopup for the second person list.
        /// </summary>
        private async void OnNonFenrarioPersonPresentItemClick(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                var stringInThisCell = (PersonPresentModel)((Label)sender).BindingContext;

                var popup = new PersonPresentNonDetailPopup(true, _vm.RequestId, stringInThisCell);
                obj = this;
                if (stringInThisCell.PersonPresentIndexing > 0)
                {
                    await PopupNavigation.PushAsync(popup);
                }


            }
        }

        /// <summary>
        /// Captures a hub-lock photo. Unlike the TBT and material handlers, it saves at compression
        /// quality 90.
        /// </summary>
        private async void OnHUBImageTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            try
            {
                HUBPhotosModel hub = new HUBPhotosModel();

                List<HUBPhotosModel> images = await App.Database.GetSingleHUBPhotoTypeAsync(Request_ID);

                // The hub photo count is stored in Material_Image_Count, the same field the
                // material and LOTO handlers write to.
                Material_Image_Count = images.Count;

                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsTakePhotoSupported && !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Alert", "Photo Capture and Pick Not Supported", "OK");
                    return;
                }

                // Quality 90 keeps more image detail than the quality 20 used for TBT and material
                // photos, at the cost of larger Content arrays.
                var options = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Rear,
                    SaveToAlbum = false,
                    Directory = "MIMENIX",
                    Name = DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + "_DemoName.jpg",
                    CompressionQuality = 90
                };
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(options);

                if (file == null)
                {
                    return;
                }

                byte[] imageByte;
                using (var ms = new MemoryStream())
                using (var stream = file.GetStream())
                {
                    stream.CopyTo(ms);
                    imageByte = ms.ToArray();
                }

                hub.RequestID = Request_ID;
                hub.ImagePathName = file.Path;
                hub.FileName = DomainID + "_" + Request_ID.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + ".png";
                // Only spaces, hyphens and colons are replaced here; slashes are kept as they are.
                hub.FileName = hub.FileName.Replace(" ", "_").Replace("-", "_").Replace(":", "_");
                hub.Content = imageByte;

                // Passes the photo to the hub photo list in the view model without awaiting the
                // call.
                _vm.saveHUBPhotoData(hub);


            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Image Data Failed : " + ex.Message, TimeSpan.FromSeconds(3));

            }
        }

        /// <summary>
        /// Captures a LOTO photo at quality 90 and adds it to the LOTO list that the isolation
        /// checks count.
        /// </summary>
        private async void OnLOTOImageTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            try
            {
                LOTOPhotosModel loto = new LOTOPhotosModel();

                List<LOTOPhotosModel> images = await App.Database.GetSingleLOTOPhotoTypeAsync(Request_ID);

                // The LOTO photo count is also written to Material_Image_Count.
                Material_Image_Count = images.Count;

                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsTakePhotoSupported && !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Alert", "Photo Capture and Pick Not Supported", "OK");
                    return;
                }

                // Uses the same rear-camera, no-album, quality 90 settings as the hub photo
                // handler.
                var options = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Rear,
                    SaveToAlbum = false,
                    Directory = "MIMENIX",
                    Name = DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + "_DemoName.jpg",
                    CompressionQuality = 90
                };
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(options);

                if (file == null)
                {
                    return;
                }

                byte[] imageByte;
                using (var ms = new MemoryStream())
                using (var stream = file.GetStream())
                {
                    stream.CopyTo(ms);
                    imageByte = ms.ToArray();
                }

                loto.RequestID = Request_ID;
                loto.ImagePathName = file.Path;
                loto.FileName = DomainID + "_" + Request_ID.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + ".png";
                // As with hub photos, slashes in the name are not replaced.
                loto.FileName = loto.FileName.Replace(" ", "_").Replace("-", "_").Replace(":", "_");
                loto.Content = imageByte;

                // Passes the photo to the view model's LOTO list without awaiting the call.
                _vm.saveLOTOPhotoData(loto);


            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Image Data Failed : " + ex.Message, TimeSpan.FromSeconds(3));

            }
        }

        /// <summary>
        /// Removes a hub photo after confirmation, and only while editing is enabled.
        /// </summary>
        private async void OnRemoveHubImage(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                var stringInThisCell = (HUBPhotosModel)((Image)sender).BindingContext;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Are you sure want to remove attached image", "OK", "Cancel"))
                    {
                        _vm.RemoveHubCaptureImages(stringInThisCell);
                    }
                });
            }
        }

        /// <summary>
        /// Removes a LOTO photo after confirmation, and only while editing is enabled.
        /// </summary>
        private async void OnRemoveLotoImage(object sender, EventArgs e)
        {
            if (_vm.IsEnableEditing)
            {
                var stringInThisCell = (LOTOPhotosModel)((Image)sender).BindingContext;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Are you sure want to remove attached image", "OK", "Cancel"))
                    {
                        _vm.RemoveLotoCaptureImages(stringInThisCell);
                    }
                });

            }
        }

        /// <summary>
        /// Shows the tapped TBT photo full size. Unlike the remove handlers, viewing is allowed
        /// even when editing is disabled.
        /// </summary>
        private async void ShowTBTImage(object sender, EventArgs e)
        {
            var image = (TBTPhotosModel)((Image)sender).BindingContext;

            // The popup loads the image from the stored device path, not from the Content bytes,
            // so the file must still exist at that path.
            var popup = new ImagePopup(image.ImagePathName, "TBT Photo");
            obj = this;

            await PopupNavigation.PushAsync(popup);

        }

        /// <summary>
        /// Opens the LOTO photo at its stored path in a popup titled "Loto Photo".
        /// </summary>
        private async void ShowLotoImage(object sender, EventArgs e)
        {
            var image = (LOTOPhotosModel)((Image)sender).BindingContext;

            var popup = new ImagePopup(image.ImagePathName, "Loto Photo");
            obj = this;

            await PopupNavigation.PushAsync(popup);
        }

        /// <summary>
        /// Opens the material-lifting photo at its stored path in a popup.
        /// </summary>
        private async void ShowMaterialImage(object sender, EventArgs e)
        {
            var image = (MIMENIX_Web.Models.MaterialLiftingPhotosModel)((Image)sender).BindingContext;

            var popup = new ImagePopup(image.ImagePathName, "Material Lifting Photo");
            obj = this;

            await PopupNavigation.PushAsync(popup);
        }
        /// <summary>
        /// Opens the hub photo at its stored path in a popup titled "HUB Photo".
        /// </summary>
        private async void ShowHubImage(object sender, EventArgs e)
        {
            var image = (HUBPhotosModel)((Image)sender).BindingContext;

            var popup = new ImagePopup(image.ImagePathName, "HUB Photo");
            obj = this;

            await PopupNavigation.PushAsync(popup);
        }


    }

}
