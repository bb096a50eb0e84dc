/*
 * Runs the sign-in screen. It holds the entered user name and password, checks them, requests a
 * token from the login service, and stores the token and profile values in Preferences. Once a
 * token is accepted, LoginClickedAsync sends the stored Firebase token and fetches the profile. If
 * a profile comes back, it starts ViewUserEnagmentTime, which reads the local engagement rows and
 * passes those with nonzero duration to UploadUserEnagmentTime. A successful upload hands the same
 * list to DeleteUserEnagmentTime. That chain is not awaited, so LoginClickedAsync can return true
 * before the upload ends. GetBaseApi.ENV chooses between the PROD and UAT labels and upload URLs.
 */
namespace MIMENIX.ViewModel
{
    #region NameSpaces
    using Acr.UserDialogs;
    using Plugin.Connectivity;
    using MIMENIX.Database;
    using MIMENIX.ModelClass;
    using MIMENIX.Services.BaseApi;
    using MIMENIX.Services.Login;
    using MIMENIX.utils;
    using MIMENIX.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
    #endregion

    public class LogInViewModel : BaseViewModel, INotifyPropertyChanged
    {
        #region Service Declaration
        private ILoginService _loginService;
        private Services.UserProfileDetailsService _userProfileDetailsService;
        private UserProfileDetail userProfileModel;
        private UserTokenModel userTokenModel;
        /// <summary>
        /// Static, so every instance of this view model shares one database object, created lazily
        /// by GetConnection.
        /// </summary>
        static FenrarioDatabase database;
        #endregion

        #region Variable Declaration

        private string _versionText;

        private string _userName;
        private string _password;

        private List<UserEnagmentTimeTable> userEnagmentTimeTable;

        public string VersionText
        {
            get => _versionText;
            set
            {
                _versionText = value;
                OnPropertyChanged("VersionText");
            }

        }

        public string UserName
        {
            get => _userName;
            set
            {
                // Whitespace is trimmed before storing. An entry of only spaces therefore becomes
                // empty and is rejected by the first check in LoginClickedAsync.
                _userName = value.Trim(); ;
                OnPropertyChanged("UserName");
            }

        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        #endregion

        /// <summary>
        /// Add and remove are forwarded to the base class event, so handlers attached through this
        /// type are registered on BaseViewModel's PropertyChanged.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged { add => base.PropertyChanged += value; remove => base.PropertyChanged -= value; }

        IEnumerable<LoginModelClass> _loginModelClasslist;

        public IEnumerable<LoginModelClass> loginModelClassList
        {
            get => _loginModelClasslist;
            set
            {
                _loginModelClasslist = value;
                OnPropertyChanged("loginModelClassList");
            }
        }

        LoginModelClass _LoginModelClass;
        public LoginModelClass loginModelClass
        {
            get => _LoginModelClass;
            set
            {
                _LoginModelClass = value;
                OnPropertyChanged("loginModelClass");
            }
        }

        LoginModelClass _login;

        public LoginModelClass Login
        {
            get => _login;
            set
            {
                _login = value;
                OnPropertyChanged("Login");
            }
        }

        #region Command

        public ICommand LoginCommand { get; set; }

        #endregion

        #region Navigation Object Declaration

        INavigation _navigation;

        #endregion

        #region Constructors
        /// <summary>
        /// Stores the navigation object, creates the two services and sets both fields to empty
        /// strings, which also raises PropertyChanged for each.
        /// </summary>
        public LogInViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _loginService = new LoginService();
            _userProfileDetailsService = new Services.UserProfileDetailsService();
            UserName = "";
            Password = "";
            // An ENV of 1 gives the PROD label and any other value gives UAT. For example, app
            // version 1.2.3 under ENV 1 shows "Version : PROD - 1.2.3".
            if (GetBaseApi.ENV == 1)
            {
                VersionText = $"Version : PROD - {AppInfo.Version.ToString()}";
            }
            else
            {
                VersionText = $"Version : UAT - {AppInfo.Version.ToString()}";
            }
        }

        /// <summary>
        /// Sets only the version label. Navigation, the service fields, UserName and Password stay
        /// null. LoginClickedAsync builds its own LoginService instances, and its null-or-empty
        /// checks reject the null credentials.
        /// </summary>
        public LogInViewModel()
        {
            if (GetBaseApi.ENV == 1)
            {
                VersionText = $"Version : PROD - {AppInfo.Version.ToString()}";
            }
            else
            {
                VersionText = $"Version : UAT - {AppInfo.Version.ToString()}";
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the FenrarioDatabase on the first call and returns that same instance on every
        /// later call.
        /// </summary>
        private static FenrarioDatabase GetConnection()
        {
            if (database == null)
            {
                database = new FenrarioDatabase();
            }
            return database;
        }
        #region Login Event Methods

        /// <summary>
        /// Returns true only when the service returns a token. Missing input, rejected credentials
        /// and exceptions each show an alert and return false. UserName is checked first, so when
        /// both fields are empty only the Domain ID message appears.
        /// </summary>
        public async Task<bool> LoginClickedAsync()
        {
            try
            {
                if (string.IsNullOrEmpty(UserName))
                {
                    UserDialogs.Instance.Alert("Domain ID is required", "Validation", "OK");
                    return false;
                }

                if (string.IsNullOrEmpty(Password))
                {
                    UserDialogs.Instance.Alert("Password is required", "Validation", "OK");
                    return false;
                }
                // The loading overlay is disposed when the using block exits, whether by return or
                // by exception.
                using (UserDialogs.Instance.Loading("Please wait...", null, null, true, MaskType.Black))
                {
                    userTokenModel = new UserTokenModel();
                    // A null token means the credentials were rejected. Any exception is caught
                    // below, shown, and also ends in false, signed out.
                    UserTokenModel Tokens = await new LoginService().GetUserToken(UserName, Password);
                    if (Tokens != null)
                    {
                        // The token is kept both in GetBaseApi.Token for the running session and
                        // in Preferences under "Token", and UserLogin is marked true before the
                        // profile is requested.
                        GetBaseApi.Token = Tokens.Value;
                        Preferences.Set("Token", Tokens.Value);
                        Preferences.Set("UserLogin", true);
                        // Defaults to an empty string when no Firebase token has been stored, and
                        // that value is still sent. The platform argument is always "android"
                        // here, since it comes from DevicePlatform.Android rather than from the
                        // running device.
                        string firebaseToken = Preferences.Get("FirebaseToken", "");
                        await new LoginService().GetFirebaseToken(firebaseToken, DevicePlatform.Android.ToString().ToLower());
                        userProfileModel = await new Services.UserProfileDetailsService().UserProfileDataList();
                        // When the profile is null, no profile values are saved and no engagement
                        // upload starts, but the method still returns true because the token was
                        // accepted.
                        if (userProfileModel != null)
                        {
                            Preferences.Set("UserID", userProfileModel.UserID);
                            Preferences.Set("DomainId", userProfileModel.DomainId.ToString());
                            Preferences.Set("UserName", userProfileModel.UserName.ToString());
                            Preferences.Set("EmailId", userProfileModel.EmailId.ToString());
                            // Not awaited, since the method is async void, so any exception it
                            // raises is not caught by this try block.
                            ViewUserEnagmentTime();
                        }
                        return true;
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("Invalid Domain ID and Password", "Login Failed", "OK");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // UserLogin is reset to false even if it was set true earlier in this call. The
                // "Token" preference and GetBaseApi.Token, if already written, are left as they
                // are.
                Preferences.Set("UserLogin", false);
                UserDialogs.Instance.Alert(ex.Message, "Login Failed", "OK");
            }
            return false;
        }

        /// <summary>
        /// Re-sends the stored Firebase token and returns the service's boolean. Any exception is
        /// swallowed and gives false.
        /// </summary>
        public async Task<bool> SendFirebaseToken()
        {
            try
            {
                string Token = Preferences.Get("FirebaseToken", "");
                bool tokenSent = await new LoginService().GetFirebaseToken(Token, DevicePlatform.Android.ToString().ToLower());
                if (tokenSent == true)
                {
                    Console.WriteLine("Token sent successfully");
                    return true;
                }
                else
                {
                    Console.WriteLine("Token Failed");
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        #endregion

        public void ShowUnderMaintanceAlertMessage()
        {
            UserDialogs.Instance.Alert("Application is Under Maintenance", "Note");
        }


        /// <summary>
        /// Collects every stored engagement row except zero-length ones and hands them to
        /// UploadUserEnagmentTime.
        /// </summary>
        public async void ViewUserEnagmentTime()
        {
            int UserCount1 = 0;
            int UserCount2 = 0;

            userEnagmentTimeTable = new List<UserEnagmentTimeTable>();

            // The read is started here, and the first use of result.Result waits on it.
            var result = App.Database.GetUserEngamentTimeItemAsync();
            // Read from Preferences with a default of 1. In this method it is used only in the log
            // line.
            int UserID = Preferences.Get("UserID",1);
            
            UserCount1 = result.Result.Count;

            if (UserCount1 != 0)
            {
                // UserCount2 stays 0, so this test passes whenever any rows exist.
                if (UserCount2 < UserCount1)
                {
                    for (int LoopCount = 0; LoopCount < result.Result.Count; LoopCount++)
                    {
                        // Records whose start and end times are equal have zero duration and are
                        // not uploaded. They are kept, as only uploaded rows are deleted.
                        if (result.Result[LoopCount].StartDateTime != result.Result[LoopCount].EndDateTime)
                        {
                            userEnagmentTimeTable.Add(result.Result[LoopCount]);
                        }
                        Console.WriteLine(" Currnet Count : " + LoopCount.ToString() + " ---------- User Enagment User ID : " + UserID.ToString() +  "  ---------- User Enagment Device Id : " + result.Result[LoopCount].DeviceID + "  ---------- User Enagment Screen Name : " + result.Result[LoopCount].ScreenName + "  ---------- User Enagment Start Time : " + result.Result[LoopCount].StartDateTime + "  ---------- User Enagment End Time : " + result.Result[LoopCount].EndDateTime + "---------- User Enagment Count : " + result.Result.Count.ToString() + "---------- User Indexing : " + result.Result[LoopCount].id.ToString());
                    }
                    // Runs even if every row was zero-length, in which case an empty list is
                    // uploaded. For example, with 3 rows and one whose start equals its end, 2
                    // rows are sent.
                    UploadUserEnagmentTime(userEnagmentTimeTable);
                }
            }
        }

        /// <summary>
        /// Picks PRD_URL when ENV is 1 and UAT_URL otherwise, then sends the list and records the
        /// outcome in the "User-Enagment" preference.
        /// </summary>
        public async void UploadUserEnagmentTime(List<UserEnagmentTimeTable> userEnagmentTimes)
        {
            string BaseURL = "";
            if (GetBaseApi.ENV == 1)
            {
                BaseURL = UserEngagementConstent.PRD_URL;
            }
            else
            {

                BaseURL = UserEngagementConstent.UAT_URL;
            }
            var status = await new LoginService().UpdateUserEnagmentTimeNewCall(userEnagmentTimes, BaseURL);

            if (status == true)
            {
                // Only the uploaded rows are cleared, and only on success; a failed upload keeps
                // them for the next sign-in.
                DeleteUserEnagmentTime(userEnagmentTimes);
                Preferences.Set("User-Enagment", true);
            }
            else
            {
                Preferences.Set("User-Enagment", false);
            }
        }




        public async void DeleteUserEnagmentTime(List<UserEnagmentTimeTable> uploaded)
        {
            // Deletes the uploaded rows only. Rows added or still open since the read are kept.
            int UserCount = uploaded.Count;
            UserEnagmentTimeTable userEnagmentTimeTable = new UserEnagmentTimeTable();
            if (UserCount != 0)
            {
                for (int Loopcount = 0; Loopcount < uploaded.Count; Loopcount++)
                {
                    userEnagmentTimeTable = uploaded[Loopcount];
                    Console.WriteLine(" ---------- userEnagmentTimeTable : " + userEnagmentTimeTable);
                    // Each delete is started without being awaited, one per uploaded row, in list
                    // order.
                    App.Database.DeleteUserEngamentTimeItemAsync(userEnagmentTimeTable);
                }
            }
        }

        #endregion
    }
}
