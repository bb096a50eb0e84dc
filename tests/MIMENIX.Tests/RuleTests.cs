/*
 * Tests of the validation rules and status moves behind sign-in and the permit pages. Most tests
 * open a seeded permit and press save or submit with one requirement missing at a time, waiting
 * each time for the printed alert naming that requirement. The order of those alerts therefore
 * records the order in which the checks run. Other tests call the view model's send and cancel
 * methods directly and stop the test backend, to show that a refused request leaves the local
 * status unchanged. One test forces an expired token to show that master sync keeps the offline
 * data.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using FormsHost;
using MIMENIX.Views;
using MIMENIX.ViewModel;
using MIMENIX.ViewModels;
using Rg.Plugins.Popup.Services;
using TMS_New.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace MIMENIX.Tests
{
    /// <summary>The checks and status steps that sign-in and the permit pages rest on.</summary>
    public class RuleTests : AppTest
    {
        [Fact]
        public async Task SignInRefusesEmptyFieldsWrongCredentialsAndNoNetwork()
        {
            // Each Start builds a fresh app; with no saved login it opens on the login page.
            App = Platform.Start();
            var login = (LoginPage)App.MainPage;
            Click(login, "Login");
            await UntilPrinted("[Alert] Validation: Domain ID is required");
            login.FindByName<Entry>("User_ID").Text = " ravi.kumar ";
            // The user ID entry trims surrounding spaces when its text is set.
            Assert.Equal("ravi.kumar", login.FindByName<Entry>("User_ID").Text);
            Click(login, "Login");
            await UntilPrinted("[Alert] Validation: Password is required");
            // A wrong password passes both empty-field checks and is refused with the
            // invalid-credentials alert.
            login.FindByName<Entry>("Password").Text = "Ravi@124";
            Click(login, "Login");
            await UntilPrinted("[Alert] Login Failed: Invalid Domain ID and Password");
            // A profile without an e-mail address fails the sign-in, with a message.
            login.FindByName<Entry>("User_ID").Text = "maryann.dsouza";
            login.FindByName<Entry>("Password").Text = "Mary@123";
            Click(login, "Login");
            await UntilPrinted("[Alert] Login Failed: Object reference");
            login.FindByName<Entry>("User_ID").Text = "ravi.kumar";
            // The offline variable makes the app report no connection, which blocks sign-in even
            // with valid credentials.
            Environment.SetEnvironmentVariable("MIMENIX_OFFLINE", "1");
            login.FindByName<Entry>("Password").Text = "Ravi@123";
            Click(login, "Login");
            await UntilPrinted("[Alert] Connection: Internet connection is disable");
            // After every refusal, the app stays on login and the UserLogin preference stays
            // false.
            Assert.IsType<LoginPage>(App.MainPage);
            Assert.False(Preferences.Get("UserLogin", false));
        }

        [Fact]
        public async Task TbtSaveChecksTopicPhotoPeopleHubLockAndIsolationInTurn()
        {
            await SignIn();
            DomesticRequest page = await OpenPermit(5001);
            // Each attempt supplies exactly one missing item, so the alerts show the check order:
            // topic, toolbox-talk photo, people present, hub lock, isolation.
            Click(page, "TBT Save");
            await UntilPrinted("[Alert] Alert: Atleast one TBT topic coverd is required");
            Box(page, "Housekeeping").IsChecked = true;
            Click(page, "TBT Save");
            await UntilPrinted("[Alert] TBT Images: Must capture one images of tool box talk photo");
            TakePhoto(page, "TBTPhotoList");
            await Until(() => Vm(page).TBTPhotosTypeModel.Count == 1, "TBT photo");
            Click(page, "TBT Save");
            // Only the seeded creator is present, one person short of the two required.
            await UntilPrinted("[Alert] Person Present: Two person present details are required");
            // Ticking hub lock without adding an employee makes the hub check the next to fail.
            Box(page, "Yes").IsChecked = true;
            Click(page, "TBT Save");
            await UntilPrinted("[Alert] Hub Lock: One Employe and description are required for hub lock");
            Box(page, "Isolation required").IsChecked = true;
            Click(page, "TBT Save");
            await UntilPrinted("[Alert] Isolation: One Employe and description are required for Isolation");
            // No toolbox row is written while any check fails.
            Assert.Empty(await MIMENIX.App.Database.GetSingleTBTTypeAsync(5001));
        }

        [Fact]
        public async Task WorkDoneSaveChecksSapNumberWtgTimesAndMaterialPhoto()
        {
            await SignIn();
            DomesticRequest page = await OpenPermit(5002);
            await Until(() => Vm(page).IsWorkDoneDataVisiable && Box(page, "Housekeeping").IsChecked, "work-done section");
            // A phone that puts the month first still reads the day-first times.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("en-US");
            // Both times start equal, so the SAP check is the only one this first save can fail
            // on.
            Vm(page).StopTime = Vm(page).StartTime = new DateTime(2026, 12, 13, 12, 0, 0);
            // Seven digits breaks the exactly-eight-digit rule; 45000123 has eight.
            page.FindByName<Entry>("dwd_sap_number").Text = "4500012";
            Click(page, "Work Done Save");
            await UntilPrinted("[Alert] Work Done: SAP order number is required and must be 8 digit number");
            page.FindByName<Entry>("dwd_sap_number").Text = "45000123";
            // A stop at 17 and a start at 9 puts the start before the stop, which is refused.
            await PickTime(page, "Work_WTG_Stop_Date", 17);
            await PickTime(page, "Work_WTG_Start_Date", 9);
            Click(page, "Work Done Save");
            await UntilPrinted("[Alert] Work Done: Start time cannot be lesser then stop time");
            // Moving the stop to 8 puts it before the start at 9, so the time check passes and the
            // material photo check is reached.
            await PickTime(page, "Work_WTG_Stop_Date", 8);
            Click(page, "Work Done Save");
            await UntilPrinted("[Alert] Material Lifting Photo: One material lifting photo are required");
            // No work-done row is stored while a check fails.
            Assert.Empty(await MIMENIX.App.Database.GetSingleDetailsWorkDoneTypeAsync(5002));
        }

        [Fact]
        public async Task FinalSubmitNeedsTwoPeopleAndATbtPhoto()
        {
            await SignIn();
            DomesticRequest page = await OpenPermit(5003);
            var vm = Vm(page);
            // Waiting for the LOTO photo ensures every section of the completed permit has loaded.
            await Until(() => vm.IsSubmitVisiable && vm.LOTOPhotosModelTypeModel.Count == 1, "permit loaded");
            var workDone = (await MIMENIX.App.Database.GetSingleDetailsWorkDoneTypeAsync(5003))[0];
            // A blank row that keeps only the key and request ID makes the work-done check fail;
            // the original row is written back right after.
            var blank = new MIMENIX_Web.Models.WorkDoneModel { WorkDoneIndexing = workDone.WorkDoneIndexing, RequestID = 5003 };
            await MIMENIX.App.Database.UpdateDetailsWorkDoneTypeAsync(blank);
            Click(page, "Submit Permit");
            await UntilPrinted("[Alert] Work Done: All details of work done fields are requried");
            await MIMENIX.App.Database.UpdateDetailsWorkDoneTypeAsync(workDone);
            // The contractor row has a single image, its delete button; removing it leaves one
            // person present, short of the required two.
            Tap(All<Image>(Row(page, "ContractorList", 0)).Single());
            await Until(() => vm.PersonPresentNonFenrarioTypeModel.Count == 0, "contractor removed");
            Click(page, "Submit Permit");
            await UntilPrinted("[Alert] Person Present: Two person present details are required");
            Tap(All<Image>(Row(page, "TBTPhotoList", 0)).Last());
            await Until(() => vm.TBTPhotosTypeModel.Count == 0, "TBT photo removed");
            Click(page, "Submit Permit");
            await UntilPrinted("[Alert] TBT Images: Must capture one images of tool box talk photo");
            // A failed check opens no submit popup and leaves the status at Work Completed.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Equal("Work Completed", await Status(5003));
        }

        [Fact]
        public async Task SendPermitDataMovesTheStatusOnlyAtItsStepAndAfterTheServerAccepts()
        {
            await SignIn();
            var vm = new DomesticRequestViewModel();
            // After both sends, the permit carries the toolbox-done status.
            Assert.True(await vm.SendPermitData("TBT", 5002, false));
            Assert.True(await vm.SendPermitData("", 5002, true));
            Assert.Equal("TBT Completed, Work Started", await Status(5002));
            // Stopping the backend makes the next send fail at the server.
            await Backend.StopAsync();
            // A refused send returns false, prints a server alert and leaves the stored status as
            // it was.
            Assert.False(await vm.SendPermitData("Work", 5002, false));
            Assert.True(Printed("[Alert] Server Issue: Submit Data Failed, Please Try Again"));
            Assert.Equal("TBT Completed, Work Started", await Status(5002));
        }

        [Fact]
        public async Task ATbtSubmittedAgainAfterWorkIsCompletedKeepsTheStatus()
        {
            await SignIn();
            DomesticRequest page = await OpenPermit(5003);
            await Until(() => Vm(page).LOTOPhotosModelTypeModel.Count == 1 && Box(page, "Housekeeping").IsChecked, "permit loaded");
            // Resubmitting the toolbox talk on a permit whose work is done must not step its
            // status back.
            Click(page, "TBT Submit");
            await UntilPrinted("[Alert] Submitted: Data Submitted Successfully");
            // The page writes the status back just after the send.
            await Task.Delay(1000);
            Assert.Equal("Work Completed", await Status(5003));
        }

        [Fact]
        public async Task ACancelTheServerRefusesKeepsThePermit()
        {
            await SignIn();
            // With the backend stopped, the cancel is refused, returns false and keeps the permit
            // at its issued status.
            await Backend.StopAsync();
            Assert.False(await new DomesticRequestViewModel().CancelPermitData("Wind too strong", 5001));
            Assert.True(Printed("[Alert] Alert: Cancel Permit Failed"));
            Assert.Equal("Permit Issued To Conduct TBT", await Status(5001));
        }

        [Fact]
        public async Task AStaffMemberAlreadyPresentIsNotAddedAgain()
        {
            await SignIn();
            DomesticRequest page = await OpenPermit(5002);
            // The signed-in user is already present on 5002, so adding them again is refused and
            // the popup stays on top.
            var staff = await ChooseStaff(page, "ravi");
            staff.FindByName<RadioButton>("radioNo").IsChecked = true;
            staff.FindByName<Button>("buttonSave").SendClicked();
            await UntilPrinted("[Alert] Alert: User already added in list");
            Assert.Same(staff, PopupNavigation.Instance.PopupStack.Last());
            // The two people already present are left unchanged.
            Assert.Equal(2, (await MIMENIX.App.Database.GetSinglePersonPresentTypeAsync(5002)).Count);
            // The directory gives a hyphenated name as the part before its "-": no "(EmpNo)".
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            staff = await ChooseStaff(page, "mary");
            staff.FindByName<RadioButton>("radioNo").IsChecked = true;
            staff.FindByName<Button>("buttonSave").SendClicked();
            // The hyphenated directory entry is stored as only the name part.
            await Until(() => MIMENIX.App.Database.GetSinglePersonPresentTypeAsync(5002).Result.Any(p => p.EmployeeDetails == "Mary"), "staff added");
        }

        [Fact]
        public async Task ADownloadedPermitReloadsWithAllItsSections()
        {
            await SignIn();
            var vm = Vm(await OpenPermit(5003));
            await Until(() => vm.LOTOPhotosModelTypeModel.Count == 1, "permit loaded");
            // Every list section reloads with exactly one row from the downloaded data.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { vm.TBTPhotosTypeModel.Count, vm.PersonPresentTypeModel.Count,
                vm.PersonPresentNonFenrarioTypeModel.Count, vm.HUBLockEmployeeTypeModel.Count, vm.IsolationTypeModel.Count,
                vm.MaterialPhotosTypeModel.Count, vm.HUBPhotosModelTypeModel.Count });
            // Downloaded values are shown as stored, here a ten-digit SAP number, without the
            // eight-digit save check.
            Assert.Equal("4500012345", vm.WorkDoneTypeModel.SAPOrderNo);
            Assert.Equal(new DateTime(2026, 12, 12, 10, 5, 0), vm.StartTime);
            Assert.True(vm.WorkSatCompleted && vm.tbt_hub_Yes_Checked && vm.tbt_isolation_Yes_Checked && vm.IsSubmitVisiable);
            // Downloaded photos are marked synced, and each path is the server image base URL
            // followed by the file name.
            Assert.True(vm.TBTPhotosTypeModel[0].SyncedStatus);
            Assert.Equal(Services.BaseApi.GetBaseApi.imgURL + vm.TBTPhotosTypeModel[0].FileName, vm.TBTPhotosTypeModel[0].ImagePathName);
        }

        [Fact]
        public async Task MasterSyncRefusedByTheServerKeepsTheOfflineData()
        {
            AppShell shell = await SignIn();
            // An expired token makes the list request return 401; the shell is still rebuilt and
            // the three local permits remain.
            Preferences.Set("Token", "expired");
            ((IMenuItemController)shell.Items.First(i => i.Title == "Master Sync" && i is IMenuItemController)).Activate();
            await Until(() => App.MainPage != shell && Shown is PermitTypePage, "shell rebuilt");
            Assert.True(Printed("GET /Services/PTWBE/api/RequestModels/GetPermitList 401"));
            Assert.Equal(3, (await MIMENIX.App.Database.GetPermitTypeAsync()).Count);
        }
    }
}
