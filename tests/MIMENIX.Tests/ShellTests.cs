/*
 * Tests of the flyout menu and shell behaviour after sign-in: master sync, the web link, logout,
 * the push token, the connection indicator and the upload of screen engagement times. Menu
 * activates a flyout item by its title, and Indicator reads the file name of the connection image
 * in the flyout header. The last two tests skip sign-in by setting the UserLogin preference before
 * Start, so they reach pages the permit flow does not open.
 */
using System.Linq;
using System.Threading.Tasks;
using FormsHost;
using MIMENIX.custom_view;
using MIMENIX.utils;
using MIMENIX.Views;
using MIMENIX.ViewModels;
using TMS_New.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace MIMENIX.Tests
{
    public class ShellTests : AppTest
    {
        /// <summary>
        /// Only items implementing IMenuItemController can be activated, and First throws if no
        /// such item has the title.
        /// </summary>
        static void Menu(Shell shell, string title) =>
            ((IMenuItemController)shell.Items.First(i => i.Title == title && i is IMenuItemController)).Activate();

        [Fact]
        public async Task MasterSyncDownloadsAgainAndRebuildsTheShell()
        {
            AppShell shell = await SignIn();
            var permit = (await MIMENIX.App.Database.GetSinglePermitTypeAsync(5003))[0];
            // Deleting 5003 locally and then syncing shows that the sync downloads it again into a
            // newly built shell.
            await MIMENIX.App.Database.DeletePermitTypeAsync(permit);
            Menu(shell, "Master Sync");
            await Until(() => App.MainPage != shell && Shown is PermitTypePage page
                && ((PermitTypePageViewModel)page.BindingContext).PermitTypesLogs.Any(p => p.RequestID == 5003), "permit downloaded again");
        }

        [Fact]
        public async Task WebLinkOpensThePortal()
        {
            AppShell shell = await SignIn();
            Menu(shell, "Web Link");
            // Opening a link is observed through its printed OpenUri line, which carries the
            // portal base address.
            Assert.True(Printed("[OpenUri] " + Services.BaseApi.GetBaseApi.baseURIWeb));
        }

        [Fact]
        public async Task LogoutReturnsToLoginAndTheNextStartOpensThere()
        {
            AppShell shell = await SignIn();
            Menu(shell, "Logout");
            await Until(() => Shown is LoginPage, "login page");
            // After logout, a fresh start opens on login rather than on the shell.
            App = Platform.Start();
            Assert.IsType<LoginPage>(App.MainPage);
        }

        [Fact]
        public async Task ThePushTokenIsSavedAndSentWhenRefreshed()
        {
            await SignIn();
            await UntilPrinted("Token sent successfully");
            // The refreshed push token is stored in preferences and is not empty.
            Assert.NotEqual("", Preferences.Get("FirebaseToken", ""));
        }

        [Fact]
        public async Task TheFlyoutHeaderShowsTheConnection()
        {
            AppShell shell = await SignIn();
            Assert.Equal("wifi_on.png", Indicator(shell));
            System.Environment.SetEnvironmentVariable("MIMENIX_OFFLINE", "1");
            // A shell built after going offline shows the offline image.
            Assert.Equal("wifi_off.png", Indicator(new AppShell()));
        }

        static string Indicator(Shell shell) =>
            ((FileImageSource)((Image)shell.FindByName<InternetStatusIndicator>("statusIndicator").Content).Source).File;

        [Fact]
        public async Task ScreenTimesAreStoredThenUploadedAtTheNextSignInAndCleared()
        {
            AppShell shell = await SignIn();
            // Waiting over a second gives the My Task visit an end time different from its start.
            await Task.Delay(1100);
            Menu(shell, "Logout");
            await Until(() => MIMENIX.App.Database.getAllUserScreenEngagement("My Task List").Result
                .Any(row => row.EndDateTime != row.StartDateTime), "My Task visit closed");

            void SignInAgain()
            {
                var login = (LoginPage)Shown;
                login.FindByName<Entry>("User_ID").Text = "ravi.kumar";
                login.FindByName<Entry>("Password").Text = "Ravi@123";
                Click(login, "Login");
            }
            // A failed upload keeps the rows.
            UserEngagementConstent.PRD_URL = UserEngagementConstent.UAT_URL = "http://127.0.0.1:1/";
            SignInAgain();
            await Until(() => !Preferences.Get("User-Enagment", true) && Shown is PermitTypePage, "upload failed");
            Assert.Contains(await MIMENIX.App.Database.getAllUserScreenEngagement("My Task List"), row => row.EndDateTime != row.StartDateTime);

            // Pointing the app back at the test backend lets the next sign-in upload succeed and
            // clear the uploaded rows.
            Platform.PointAt(Backend.Urls.First());
            Menu((Shell)App.MainPage, "Logout");
            await Until(() => Shown is LoginPage, "login page");
            SignInAgain();
            await Until(() => !MIMENIX.App.Database.getAllUserScreenEngagement("My Task List").Result
                .Any(row => row.EndDateTime != row.StartDateTime), "uploaded rows cleared");
            // The login visit, open during the upload, is kept.
            await Task.Delay(500);
            Assert.NotEmpty(await MIMENIX.App.Database.getAllUserScreenEngagement("Login"));
        }

        [Fact]
        public async Task BrowseListsAddsOnlyWithTextAndDescriptionAndShowsDetail()
        {
            Preferences.Set("UserLogin", true);
            App = Platform.Start();
            await Shell.Current.GoToAsync("//ItemsPage");
            var items = (ItemsViewModel)Shown.BindingContext;
            items.AddItemCommand.Execute(null);
            await Until(() => Shown is NewItemPage, "new item page");
            var item = (NewItemViewModel)Shown.BindingContext;
            item.Text = "Torque wrench";
            // Save stays disabled until both text and description are set.
            Assert.False(item.SaveCommand.CanExecute(null));
            item.Description = "Calibrated";
            Assert.True(item.SaveCommand.CanExecute(null));
            item.SaveCommand.Execute(null);
            await Until(() => Shown is ItemsPage && items.Items.Count == 1, "item listed");
            items.ItemTapped.Execute(items.Items[0]);
            await Until(() => Shown is ItemDetailPage page && ((ItemDetailViewModel)page.BindingContext).Description == "Calibrated", "item detail");
        }

        [Fact]
        public async Task ScreensNothingNavigatesToStillOpen()
        {
            Preferences.Set("UserLogin", true);
            App = Platform.Start();
            // Pages outside the normal navigation are pushed directly to check that each one
            // builds and is shown.
            foreach (Page page in new Page[] { new ToolBoxTalk(), new ApprovalDetails(), new RequestMIMENIX() })
            {
                await Shell.Current.Navigation.PushAsync(page);
                Assert.Same(page, Shown);
            }
            Assert.NotNull(new CustomLoadingView().Content);
            var ticket = new TicketDetailPopup(true);
            // The popup is pushed, checked to be on top, and then popped so the popup stack is
            // left empty.
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(ticket);
            Assert.Same(ticket, Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Last());
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
