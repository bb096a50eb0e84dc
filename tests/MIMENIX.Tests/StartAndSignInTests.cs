/*
 * Tests of app start and sign-in: start opens the login page or the shell depending on the saved
 * UserLogin preference, the password icons toggle masking, and a successful sign-in stores the
 * session and names the user in the flyout header.
 */
using System.Threading.Tasks;
using FormsHost;
using MIMENIX.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace MIMENIX.Tests
{
    public class StartAndSignInTests : AppTest
    {
        [Fact]
        public void StartOpensLoginUntilSignedInThenTheShell()
        {
            App = Platform.Start();
            Assert.IsType<LoginPage>(Shown);
            Preferences.Set("UserLogin", true);
            App = Platform.Start();
            Assert.IsType<AppShell>(App.MainPage);
            Assert.IsType<PermitTypePage>(Shown);
        }

        [Fact]
        public void ThePasswordCanBeShownAndHiddenAgain()
        {
            App = Platform.Start();
            var login = (LoginPage)App.MainPage;
            // Each tap swaps which icon is visible and flips the entry's masking.
            Tap(login.FindByName<Image>("ShowPassword"));
            Assert.False(login.FindByName<Entry>("Password").IsPassword);
            Assert.True(login.FindByName<Image>("HidePassword").IsVisible);
            Tap(login.FindByName<Image>("HidePassword"));
            Assert.True(login.FindByName<Entry>("Password").IsPassword);
            Assert.True(login.FindByName<Image>("ShowPassword").IsVisible);
        }

        [Fact]
        public async Task SignInSavesTheSessionAndShowsTheUserInTheShell()
        {
            AppShell shell = await SignIn();
            Assert.False(string.IsNullOrEmpty(Preferences.Get("Token", "")));
            // Sign-in stores the token and the user ID, which is 101 for the seeded user.
            Assert.Equal(101, Preferences.Get("UserID", 0));
            // The header name is filled after sign-in completes, so it is polled.
            await Until(() => shell.FindByName<Label>("header").Text == "Ravi Kumar", "user name in the flyout header");
            Assert.Equal("ravi.kumar", shell.FindByName<Label>("empCode").Text);
        }
    }
}
