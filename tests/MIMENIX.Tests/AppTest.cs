/*
 * Base class for xUnit tests that drive the app headlessly. Before each test it gives the app a
 * fresh data folder, clears the offline flag and the static database field, starts a back end on a
 * free loopback port, points the platform at it and empties the captured console. The helpers then
 * act on the element tree as a user would: they set entries, click buttons, tap rows and gestures.
 * Because the app works asynchronously, they poll with Until and judge the outcome by the shown
 * page, the popup stack and the console output. Tests run one at a time because the environment,
 * the console and the popup stack are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FormsHost;
using Microsoft.AspNetCore.Builder;
using MIMENIX;
using MIMENIX.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIMENIX.Tests
{
    /// <summary>
    /// Each test runs the app on the headless platform against its own back end stand-in on a free
    /// loopback port, with its own data folder (SQLite file and preferences).
    /// </summary>
    public abstract class AppTest : IAsyncLifetime
    {
        /// <summary>
        /// Static because Console.SetOut affects the whole process, so all tests share one log, and
        /// InitializeAsync empties it for each test.
        /// </summary>
        static readonly ConsoleLog Log = new ConsoleLog();
        protected WebApplication Backend;
        protected App App;

        static AppTest()
        {
            Console.SetOut(Log);
        }

        public async Task InitializeAsync()
        {
            // On Linux, .NET derives LocalApplicationData from XDG_DATA_HOME, so each test gets an
            // empty folder that nothing from an earlier test has written to.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "mimenix-tests", Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("MIMENIX_OFFLINE", null);
            // The field is static, so without this line the value from the previous test would
            // still be held.
            MIMENIX.App.database = null;
            // Port 0 lets the OS choose a free port. Backend.Urls holds the bound address only
            // after StartAsync, which is why PointAt comes after the start.
            Backend = PTWBE.Backend.Build("http://127.0.0.1:0");
            await Backend.StartAsync();
            Platform.PointAt(Backend.Urls.First());
            Platform.Init();
            // Cleared last, so that lines printed while the back end and the platform start can't
            // satisfy a later Printed or UntilPrinted check.
            Log.Clear();
        }

        public async Task DisposeAsync()
        {
            // Popups are one stack for the whole process, as on the phone.
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync();
            // Popups are closed before the back end stops, so their disappearing runs while
            // requests can still be answered.
            await Backend.StopAsync();
            await Backend.DisposeAsync();
        }

        /// <summary>True once the app (or the back end) printed a line containing the text.</summary>
        protected static bool Printed(string text) => Log.Text.Contains(text);

        protected static async Task Until(Func<bool> condition, string what)
        {
            // 300 tries with 50 ms between them gives a limit of roughly 15 seconds. An exception
            // thrown by the condition, such as a failed cast while a page is still loading, counts
            // as "not yet".
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    if (condition()) return;
                }
                catch (Exception)
                {
                }
                await Task.Delay(50);
            }
            // The whole captured output is added to the message so that a failed wait shows what
            // the app and the back end printed.
            throw new TimeoutException("Waited for: " + what + "\n--- output ---\n" + Log.Text);
        }

        protected static Task UntilPrinted(string text) => Until(() => Printed(text), text);

        protected Page Shown => Platform.ShownPage(App);

        /// <summary>Starts the app as the phone does and signs in through the login page.</summary>
        protected async Task<AppShell> SignIn(string domainId = "ravi.kumar", string password = "Ravi@123")
        {
            App = Platform.Start();
            var login = (LoginPage)App.MainPage;
            login.FindByName<Entry>("User_ID").Text = domainId;
            login.FindByName<Entry>("Password").Text = password;
            Find<Button>(login, b => b.Text == "Login").SendClicked();
            // My Task checks for an update once its list is loaded.
            await Until(() => App.MainPage is AppShell && Shown is PermitTypePage && Printed("GET /Services/PTWBE/api/AppVersions/Latest"), "My Task list after sign-in");
            return (AppShell)App.MainPage;
        }

        /// <summary>Taps the permit in the My Task list and waits for its page to load.</summary>
        protected async Task<DomesticRequest> OpenPermit(int requestId)
        {
            var list = (ListView)Shown.FindByName("PermitTypeslstView");
            var permits = ((ViewModels.PermitTypePageViewModel)list.BindingContext).PermitTypesLogs.ToList();
            list.NotifyRowTapped(permits.FindIndex(p => p.RequestID == requestId), null);
            // The wait checks the RequestID as well as the page type, so a page already showing
            // another permit can't end the wait.
            await Until(() => Shown is DomesticRequest page && Vm(page).PermitTypeModel?.RequestID == requestId, "permit page " + requestId);
            return (DomesticRequest)Shown;
        }

        protected static ViewModel.DomesticRequestViewModel Vm(Page page) => (ViewModel.DomesticRequestViewModel)page.BindingContext;

        /// <summary>
        /// The status comes from the app's local database, not from the back end, and is taken from
        /// the first row returned.
        /// </summary>
        protected static async Task<string> Status(int requestId) => (await MIMENIX.App.Database.GetSinglePermitTypeAsync(requestId))[0].Status;

        protected static void Click(Element root, string text) => Find<Button>(root, b => b.Text == text).SendClicked();

        /// <summary>The check box beside the label with this text.</summary>
        protected static CheckBox Box(Element root, string label)
        {
            // Each row is a StackLayout that holds the label directly. The first CheckBox in the
            // first such row is returned, and First throws if no row matches.
            return All<StackLayout>(root).Where(row => row.Children.OfType<Label>().Any(l => l.Text == label))
                .SelectMany(row => row.Children.OfType<CheckBox>()).First();
        }

        protected static async Task<T> Popup<T>() where T : Page
        {
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is T, typeof(T).Name);
            // The cast goes through object because C# has no direct conversion from PopupPage to a
            // type parameter that is constrained only to Page.
            return (T)(object)PopupNavigation.Instance.PopupStack.Last();
        }

        /// <summary>Taps the camera icon of the photo list with this name.</summary>
        protected static void TakePhoto(Page page, string list)
        {
            var layout = (Layout<View>)page.FindByName<StackLayout>(list).Parent;
            int at = layout.Children.IndexOf(page.FindByName<StackLayout>(list));
            // The camera icon is the first Image at or after the list's position among its
            // parent's children. The list itself is a StackLayout, so Skip(at) can't return it as
            // an Image.
            Tap(layout.Children.Skip(at).OfType<Image>().First());
        }

        protected static View Row(Page page, string list, int index) => page.FindByName<StackLayout>(list).Children[index];

        /// <summary>Opens the staff popup, searches the directory and picks the one person found.</summary>
        protected static async Task<TMS_New.Views.PersonPresentDetailPopup> ChooseStaff(Page page, string search)
        {
            Click(page, "Add Staff");
            var staff = await Popup<TMS_New.Views.PersonPresentDetailPopup>();
            staff.FindByName<Entry>("searchBar").Text = search;
            var results = staff.FindByName<ListView>("countryListView");
            // The wait goes on until exactly one name is found. A search that matches none, or
            // several, ends in a TimeoutException.
            await Until(() => results.ItemsSource is List<string> found && found.Count == 1, "directory search");
            results.NotifyRowTapped(0, null);
            return staff;
        }

        /// <summary>Sets a WTG time through its date-time dialog.</summary>
        protected async Task PickTime(Page page, string field, int hour)
        {
            Tap(page.FindByName<Label>(field));
            await Until(() => Shown is custom_view.CustomStartDateTimeDialog || Shown is custom_view.CustomStopDateTimeDialog, "date-time dialog");
            Page dialog = Shown;
            // The dialog's first TimePicker is set to the whole hour (minutes zero), for example
            // hour 14 gives 14:00.
            Find<TimePicker>(dialog, t => true).Time = new System.TimeSpan(hour, 0, 0);
            Click(dialog, "OK");
            await Until(() => Shown == page, "dialog closed");
        }

        protected static T Find<T>(Element root, Func<T, bool> match) where T : Element
        {
            return All<T>(root).First(match);
        }

        protected static IEnumerable<T> All<T>(Element root) where T : Element
        {
            // Walks the tree depth-first, visiting the root before its logical children. The walk
            // is lazy, so Find stops at the first match.
            if (root is T t) yield return t;
            foreach (Element child in ((IElementController)root).LogicalChildren)
                foreach (T found in All<T>(child))
                    yield return found;
        }

        protected static void Tap(View view)
        {
            // Fires every tap recognizer on the view. A view that has none is left untouched.
            foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        /// <summary>
        /// Each write takes a lock because the app and the back end print from several threads.
        /// Text returns a copy of the output taken while the lock is held.
        /// </summary>
        sealed class ConsoleLog : TextWriter
        {
            readonly StringBuilder text = new StringBuilder();
            public override Encoding Encoding => Encoding.UTF8;
            public string Text { get { lock (text) return text.ToString(); } }
            public void Clear() { lock (text) text.Clear(); }
            public override void Write(char value) { lock (text) text.Append(value); }
            public override void Write(string value) { lock (text) text.Append(value); }
            /// <summary>
            /// WriteLine(string) always appends '\n' rather than Environment.NewLine.
            /// </summary>
            public override void WriteLine(string value) { lock (text) text.Append(value).Append('\n'); }
        }
    }
}
