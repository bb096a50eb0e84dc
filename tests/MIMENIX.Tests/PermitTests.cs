/*
 * End-to-end tests that drive the signed-in app through the permit workflow: listing downloaded
 * permits, opening one, filling the toolbox-talk and work-done sections, final submit, cancel and
 * history. Each test starts from SignIn, opens a permit by its request ID, and sets controls found
 * by name or by label. It then polls the view model, the local database or the printed log until
 * the expected state appears. The locally stored status string links the steps: the tests read it
 * back through Status to confirm each move from toolbox talk to work done to review.
 */
using System.Linq;
using System.Threading.Tasks;
using MIMENIX.Views;
using MIMENIX.ViewModels;
using Rg.Plugins.Popup.Services;
using TMS_New.Views;
using Xamarin.Forms;
using Xunit;

namespace MIMENIX.Tests
{
    public class PermitTests : AppTest
    {
        [Fact]
        public async Task MyTaskListsTheDownloadedPermitsAndOffersTheUpdate()
        {
            await SignIn();
            // Sign-in lands on My Task, so the shown page's binding context is the permit list
            // view model.
            var vm = (PermitTypePageViewModel)Shown.BindingContext;
            // All three seeded permits must be listed; ordering the IDs makes the check
            // independent of list order.
            Assert.Equal(new[] { 5001, 5002, 5003 }, vm.PermitTypesLogs.Select(p => p.RequestID).OrderBy(id => id));
            // At least one listed permit has already passed its toolbox talk and carries both a
            // permit number and an approver.
            Assert.Contains(vm.PermitTypesLogs, p => p.Status == "TBT Completed, Work Started" && p.PermitNo != null && p.PermitApprover != null);
            // Alerts are observed through their printed form, which is the "[Alert]" prefix, then
            // the title, a colon and the message.
            await UntilPrinted("[Alert] FENRARIO eMIMENIX Update: Latest version of the App is available");
        }

        [Fact]
        public async Task APermitOpensEditableForItsCreatorWithTheCreatorPresentElseReadOnly()
        {
            await SignIn();
            // The test treats permit 5001 as belonging to the signed-in user, so it opens editable
            // with the toolbox-talk section shown.
            DomesticRequest page = await OpenPermit(5001);
            Assert.True(Vm(page).IsEnableEditing);
            Assert.True(Vm(page).IsTBtDataVisiable);
            // Opening the permit seeds its creator as the single person present; the read is
            // polled because that row is written after the page opens.
            await Until(() => MIMENIX.App.Database.GetSinglePersonPresentTypeAsync(5001).Result.Single().EmployeeDetails == "Ravi Kumar (E1001)", "creator seeded as present");

            // Setting 5002 to a review status directly in the database is enough to make the page
            // open it read-only.
            var permit = (await MIMENIX.App.Database.GetSinglePermitTypeAsync(5002))[0];
            permit.Status = "Send For Review";
            await MIMENIX.App.Database.UpdatePermitTypeAsync(permit);
            // Popping back to My Task reloads the list, which must happen before 5002 is reopened
            // so the page sees the new status.
            await page.Navigation.PopAsync();
            await Until(() => ((PermitTypePageViewModel)Shown.BindingContext).PermitTypesLogs.Any(p => p.Status == "Send For Review"), "My Task reloaded");
            page = await OpenPermit(5002);
            // Once a permit is sent for review, neither editing nor final submit is offered.
            Assert.False(Vm(page).IsEnableEditing);
            Assert.False(Vm(page).IsSubmitVisiable);
        }

        [Fact]
        public async Task ToolboxTalkEntriesAreRecordedThenSavedAndSubmitted()
        {
            await SignIn();
            DomesticRequest page = await OpenPermit(5001);
            var vm = Vm(page);
            // Topic checkboxes are found by their label; Housekeeping is the topic later read back
            // as the hk flag.
            Box(page, "Housekeeping").IsChecked = true;
            page.FindByName<Editor>("tbt_comment").Text = "Wind below limit";

            TakePhoto(page, "TBTPhotoList");
            await Until(() => vm.TBTPhotosTypeModel.Count == 1, "TBT photo");
            // Each photo row holds the preview image first and the delete image last; tapping the
            // preview opens a popup naming the photo type.
            Tap(All<Image>(Row(page, "TBTPhotoList", 0)).First());
            Assert.Equal("TBT Photo", (await Popup<ImagePopup>()).FindByName<Label>("SelectedPhotoType").Text);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            Tap(All<Image>(Row(page, "TBTPhotoList", 0)).Last());
            await Until(() => vm.TBTPhotosTypeModel.Count == 0, "TBT photo removed");
            // A new photo replaces the deleted one, because saving requires exactly one
            // toolbox-talk photo to be present.
            TakePhoto(page, "TBTPhotoList");
            await Until(() => vm.TBTPhotosTypeModel.Count == 1, "TBT photo again");

            // Saving needs two people present: the seeded creator plus this staff member found by
            // search.
            var staff = await ChooseStaff(page, "anita");
            staff.FindByName<RadioButton>("radioYes").IsChecked = true;
            staff.FindByName<Button>("buttonSave").SendClicked();
            await Until(() => vm.PersonPresentTypeModel.Any(p => p.EmployeeDetails == "Anita Sharma (E1002)"), "staff added");

            // Contractors are kept in a separate list from staff, filled through their own popup
            // with name, ID and agency.
            Click(page, "Add Contractor");
            var contractor = await Popup<PersonPresentNonDetailPopup>();
            contractor.FindByName<Entry>("NonFenrarioEmployeeName").Text = "Karan Mehta";
            contractor.FindByName<Entry>("NonFenrarioEmployeeID").Text = "123412341234";
            contractor.FindByName<Entry>("NonFenrarioAgencyName").Text = "Windcare";
            contractor.FindByName<RadioButton>("radioNo").IsChecked = true;
            Click(contractor, "Save");
            await Until(() => vm.PersonPresentNonFenrarioTypeModel.Count == 1, "contractor added");

            // Ticking Yes for hub lock reveals the hub section, after which saving requires a hub
            // lock employee with a description.
            Box(page, "Yes").IsChecked = true;
            Assert.True(vm.HubVisible);
            Click(page, "Add Hub Lock Employee");
            var hub = await Popup<HubLockDetailPopup>();
            hub.FindByName<Entry>("HubEmployeName").Text = "Anita Sharma (E1002)";
            hub.FindByName<Entry>("HubEmployeDescription").Text = "Rotor lock";
            Click(hub, "Save");
            await Until(() => vm.HUBLockEmployeeTypeModel.Count == 1, "hub lock employee");
            TakePhoto(page, "HUBPhotoList");

            // Ticking isolation likewise reveals its section and requires one isolation entry.
            Box(page, "Isolation required").IsChecked = true;
            Assert.True(vm.IsolationVisible);
            Click(page, "Add Isolation");
            var isolation = await Popup<IsolationDetailPopup>();
            isolation.FindByName<Entry>("EquipmentName").Text = "Main breaker";
            isolation.FindByName<Entry>("IsolationDescription").Text = "Locked out";
            isolation.FindByName<Entry>("fromPlace").Text = "Ravi Kumar";
            Click(isolation, "Save");
            await Until(() => vm.IsolationTypeModel.Count == 1, "isolation");
            TakePhoto(page, "LOTOPhotoList");
            // The HUB and LOTO photos are awaited together once both have been taken.
            await Until(() => vm.HUBPhotosModelTypeModel.Count == 1 && vm.LOTOPhotosModelTypeModel.Count == 1, "HUB and LOTO photos");

            // Save writes only to the local database, confirmed by a toast; Submit then sends the
            // data to the server.
            Click(page, "TBT Save");
            await UntilPrinted("[Toast] TBT Done status save on local database");
            Click(page, "TBT Submit");
            await UntilPrinted("[Alert] Submitted: Data Submitted Successfully");
            // The status is polled because it is written back after the submit alert appears.
            await Until(() => Status(5001).Result == "TBT Completed, Work Started", "status after TBT submit");
            // The submit also uploads the photos, shown by the logged upload request answered with
            // 200.
            Assert.True(Printed("POST /Services/PTWBE/api/RequestModels/uploadImage 200"));
            var tbt = (await MIMENIX.App.Database.GetSingleTBTTypeAsync(5001)).Single();
            // The stored row mirrors the ticked boxes: housekeeping and hub lock set, and
            // isolation not marked as unneeded.
            Assert.True(tbt.hk && tbt.HUBLock && !tbt.IsolationNotRequired);
            Assert.Equal("Wind below limit", tbt.OtherIssue);
        }
    
        [Fact]
        public async Task WorkDoneIsRecordedThenSavedAndSubmitted()
        {
            await SignIn();
            // Permit 5002 has passed its toolbox talk, so it opens on the work-done section with
            // its saved toolbox answers reloaded.
            DomesticRequest page = await OpenPermit(5002);
            var vm = Vm(page);
            await Until(() => vm.IsWorkDoneDataVisiable && vm.HubVisible && vm.TBTWinchYes && Box(page, "Housekeeping").IsChecked, "work-done section");
            page.FindByName<Entry>("dwd_permit_name").Text = "Ravi Kumar (E1001)";
            page.FindByName<Entry>("dwd_sap_number").Text = "45000123";
            // PickTime sets the hour on the named picker: a stop at 9 and a start at 17 keeps the
            // start after the stop, as the save rule needs.
            await PickTime(page, "Work_WTG_Stop_Date", 9);
            await PickTime(page, "Work_WTG_Start_Date", 17);
            page.FindByName<Editor>("dwd_comment_two").Text = "Replaced yaw motor";
            Box(page, "Work satisfactorily completed").IsChecked = true;
            TakePhoto(page, "MaterialPhotoList");
            await Until(() => vm.MaterialPhotosTypeModel.Count == 1, "material lifting photo");

            Click(page, "Work Done Save");
            await UntilPrinted("[Toast] Work Done status save on local database");
            Click(page, "Work Done Submit");
            await UntilPrinted("[Alert] Submitted: Data Submitted Successfully");
            // After the work-done submit, the status becomes Work Completed and final submit is
            // offered.
            await Until(() => Status(5002).Result == "Work Completed" && vm.IsSubmitVisiable, "status after work-done submit");
            var work = (await MIMENIX.App.Database.GetSingleDetailsWorkDoneTypeAsync(5002)).Single();
            Assert.Equal("45000123", work.SAPOrderNo);
            Assert.True(work.WorkSatCompleted);
            // The stop time is stored as text ending in the picked hour, so hour 9 gives 09:00:00.
            Assert.EndsWith("09:00:00", work.WTGStopTime);
        }

        [Fact]
        public async Task FinalSubmitSendsThePermitForReview()
        {
            await SignIn();
            // Permit 5003 already has its toolbox talk and work done, so only the final submit
            // remains.
            DomesticRequest page = await OpenPermit(5003);
            await Until(() => Vm(page).IsSubmitVisiable, "submit offered");
            Click(page, "Submit Permit");
            var submit = await Popup<PermitSubmitPopupPage>();
            submit.FindByName<Entry>("NextVisitMessage").Text = "Fan to be checked next visit";
            Click(submit, "Submit");
            await Until(() => Status(5003).Result == "Send For Review", "status after final submit");
            // The final submit closes every popup and returns to My Task.
            await Until(() => Shown is PermitTypePage && PopupNavigation.Instance.PopupStack.Count == 0, "back on My Task");
        }

        [Fact]
        public async Task CancelNeedsARemarkThenCancelsOnTheServerAndLocally()
        {
            await SignIn();
            DomesticRequest page = await OpenPermit(5002);
            Click(page, "Cancel Permit");
            var cancel = await Popup<CancelPermit>();
            // An empty remark is refused before any cancel request, so no cancel URL appears in
            // the log.
            Click(cancel, "Submit");
            await UntilPrinted("[Alert] Cancel Remark: Cancel remark is required");
            Assert.False(Printed("api/RequestModels/Cancel/"));
            cancel.FindByName<Entry>("CancelPermitMessage").Text = "Wind too strong?";
            Click(cancel, "Submit");
            await Until(() => Status(5002).Result == "Permit Cancelled", "cancelled locally");
            // The remark travels in the request path URL-encoded: spaces become %20 and the
            // question mark becomes %3F, so it cannot cut the path short.
            Assert.True(Printed("POST /Services/PTWBE/api/RequestModels/Cancel/5002/Wind%20too%20strong%3F 200"));
            await Until(() => Shown is PermitTypePage, "back on My Task");
        }

        [Fact]
        public async Task PermitHistoryListsTheLastThreeClosedPermits()
        {
            AppShell shell = await SignIn();
            // History is a separate shell route whose page also binds a permit list view model.
            await shell.GoToAsync("//Permit History");
            var vm = (PermitTypePageViewModel)Shown.BindingContext;
            Assert.IsType<PermitHistoryPage>(Shown);
            // History loads asynchronously, so its count is polled before the IDs are compared.
            await Until(() => vm.PermitHistoryLogs.Count == 3, "history");
            Assert.Equal(new[] { 4002, 4003, 4004 }, vm.PermitHistoryLogs.Select(p => p.RequestID).OrderBy(id => id));
        }
    }
}
