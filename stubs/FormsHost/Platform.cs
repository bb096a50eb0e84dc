// Headless stand-in of the phone platform: what Xamarin.Android and the Forms renderers do for the app
// (they cannot run here). It sets up Forms' platform services, answers DisplayAlert, prints OpenUri
// targets and makes pages appear and disappear as the renderers would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public static class Platform
    {
        static readonly object s_lock = new object();
        static readonly object s_alertSubscriber = new object();
        static readonly FieldInfo s_hasAppeared = typeof(Page).GetField("_hasAppeared", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly ConditionalWeakTable<Page, object> s_hooked = new ConditionalWeakTable<Page, object>();
        static bool s_init;

        /// <summary>Sets up Forms as the phone's platform does (Forms.Init). Safe to call again.</summary>
        public static void Init()
        {
            // The phone's locale; set on each call so the calling thread has it too.
            CultureInfo gb = CultureInfo.GetCultureInfo("en-GB");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = gb;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = gb;
            lock (s_lock)
            {
                if (s_init) return;
                s_init = true;
                Device.PlatformServices = new Services();
                Device.Info = new ScreenInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                // Page.DisplayAlert sends this message to the platform, which shows the dialog.
                MessagingCenter.Subscribe<Page, AlertArguments>(s_alertSubscriber, "Xamarin.SendAlert", (page, alert) =>
                {
                    Console.WriteLine($"[DisplayAlert] {alert.Title}: {alert.Message}");
                    alert.SetResult(true);
                });
            }
        }

        /// <summary>Points the app's back-end addresses at <paramref name="api"/> (the server's root).</summary>
        public static void PointAt(string api)
        {
            if (!api.EndsWith("/")) api += "/";
            MIMENIX.Services.BaseApi.GetBaseApi.baseURI = api + "Services/PTWBE/";
            MIMENIX.Services.BaseApi.GetBaseApi.baseURIWeb = api + "Apps/PTWFE/";
            MIMENIX.Services.BaseApi.GetBaseApi.imgURL = MIMENIX.Services.BaseApi.GetBaseApi.baseURI + "Resources/Images/";
            MIMENIX.utils.UserEngagementConstent.PRD_URL = MIMENIX.Services.BaseApi.GetBaseApi.baseURI + "api/UserEngagement";
            MIMENIX.utils.UserEngagementConstent.UAT_URL = MIMENIX.Services.BaseApi.GetBaseApi.baseURI + "api/UserEngagement";
        }

        /// <summary>What the Android head's LoadApplication(new App()) does: a new App, started, its MainPage shown.</summary>
        public static MIMENIX.App Start()
        {
            Init();
            // The phone gives every app its data folder (the SQLite file and preferences live there).
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            var app = new MIMENIX.App();
            app.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Hide(app.MainPage); };
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Show(app.MainPage); };
            app.ModalPushing += (s, e) => Hide(TopPage(app));
            app.ModalPushed += (s, e) => Show(e.Modal);
            app.ModalPopped += (s, e) => { Hide(e.Modal); Show(TopPage(app)); };
            // Pages Forms itself makes appear (Shell stacks, a container's current page) get their renderer too.
            app.PageAppearing += (s, page) => page.IsPlatformEnabled = true;
            app.SendStart();
            Show(app.MainPage);
            return app;
        }

        /// <summary>The page on screen: the top modal page or MainPage, followed into NavigationPage/Shell.</summary>
        public static Page ShownPage(Application app)
        {
            Page page = TopPage(app);
            while (page is IPageContainer<Page> container && container.CurrentPage != null && container.CurrentPage != page)
                page = container.CurrentPage;
            return page;
        }

        static Page TopPage(Application app) => app.NavigationProxy.ModalStack.LastOrDefault() ?? app.MainPage;

        static bool IsShown(Page page) => (bool)s_hasAppeared.GetValue(page);

        static void Show(Page page)
        {
            if (page == null) return;
            Enable(page);
            ((IPageController)page).SendAppearing();
            if (page is Shell shell) ShowShellContent(shell);
        }

        static void Hide(Page page)
        {
            if (page != null) ((IPageController)page).SendDisappearing();
        }

        // A renderer exists for the page: IsPlatformEnabled, and containers are watched for navigation.
        static void Enable(Page page)
        {
            page.IsPlatformEnabled = true;
            lock (s_hooked)
            {
                if (!s_hooked.TryGetValue(page, out _))
                {
                    s_hooked.Add(page, null);
                    if (page is NavigationPage nav)
                    {
                        nav.Pushed += (s, e) =>
                        {
                            if (!IsShown(nav)) return;
                            IReadOnlyList<Page> stack = nav.Navigation.NavigationStack;
                            Hide(stack.Count > 1 ? stack[stack.Count - 2] : null);
                            Show(e.Page);
                        };
                        nav.Popped += (s, e) =>
                        {
                            if (!IsShown(nav)) return;
                            Hide(e.Page);
                            Show(nav.CurrentPage);
                        };
                        nav.PoppedToRoot += (s, e) =>
                        {
                            if (!IsShown(nav)) return;
                            foreach (Page popped in ((PoppedToRootEventArgs)e).PoppedPages) Hide(popped);
                            Show(nav.RootPage);
                        };
                    }
                    else if (page is Shell shell)
                    {
                        // Shell.Navigated waits for the new content to appear, so the change of state is watched.
                        shell.PropertyChanged += (s, e) =>
                        {
                            if (e.PropertyName == nameof(Shell.CurrentState) && IsShown(shell)) ShowShellContent(shell);
                        };
                    }
                }
            }
            if (page is IPageContainer<Page> container && container.CurrentPage != null && container.CurrentPage != page)
                Enable(container.CurrentPage);
        }

        // The Shell renderer creates the current ShellContent's page from its template; Forms then makes it appear.
        static void ShowShellContent(Shell shell)
        {
            ShellContent content = shell.CurrentItem?.CurrentItem?.CurrentItem;
            if (content != null) Enable(((IShellContentController)content).GetOrCreateContent());
        }

        sealed class Services : IPlatformServices
        {
            static readonly HttpClient s_http = new HttpClient();
            static readonly HashSet<Timer> s_timers = new HashSet<Timer>();

            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            // No UI thread here: the action runs at once on the caller's thread.
            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new NoAnimationTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (MD5 md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    case NamedSize.Header: return 96;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => s_http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();

            public void OpenUriAction(Uri uri) => Console.WriteLine($"[OpenUri] {uri.OriginalString}");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else { lock (s_timers) s_timers.Remove(timer); timer.Dispose(); }
                });
                lock (s_timers) s_timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() { }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        // The app's own file store (Forms caches downloaded images there), in its data folder.
        sealed class AppStore : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "store", path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        // Nothing is drawn, so Forms animations (FadeTo, ScaleTo, ...) finish at once.
        sealed class NoAnimationTicker : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        sealed class ScreenInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
