/*
 * Drives the sign-in screen. It checks that an email and password were typed, sends them through
 * RestHelper.GetLoginResponse, and routes the reply to one of four outcomes: an error alert, an
 * activation notice, a premium-plan prompt, or replacing the app's main page with RootPage.
 * Completing the password field, the login button and OnAppearing all lead to LoginAsync.
 * _SavedPassword carries the typed password from a login into DoUpgradeNowAsync, which passes it
 * to UpgradeAccountPage along with this page. Links open through an IAttachmentDownloader service
 * on iOS and through Device.OpenUri elsewhere.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using Acr.UserDialogs;
using RestSharp;
using JaltaRix.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage

    {
        /// <summary>
        /// OnAppearing reads this flag. When it is true, the next appearance clears it and runs
        /// LoginAsync with the current field contents instead of refilling the email.
        /// </summary>
        public bool LoginAfterApplePurchase = false;

        public LoginPage()
        {
            this.InitializeComponent();

            // Keeps page content inside the iOS safe area; this platform-specific setting only
            // affects iOS.
            On<iOS>().SetUseSafeArea(true);

            if (Device.RuntimePlatform == "iOS")
            {
                SignUpButton.IsVisible = false;
            }
        }

        protected override async void OnAppearing()
        {
            if (LoginAfterApplePurchase)
            {
                // Cleared before the await, so another appearance during this login (for example
                // after an alert closes) does not start a second login.
                LoginAfterApplePurchase = false;
                await LoginAsync();
                return;
            }

            // Prefills the email with the stored username. LoginAsync writes that value on a
            // successful login and also when premium is missing.
            if (!string.IsNullOrEmpty(AppSettings.Username))
                Email.Text = AppSettings.Username;
        }

        protected override void OnDisappearing()
        {
        }

        void Email_OnCompleted(object sender, EventArgs e)
        {
            // Completing the email moves focus to the password, so the keyboard's return key
            // chains into Password_OnCompletedAsync and a login.
            Password.Focus();
            
        }

        async void Password_OnCompletedAsync(object sender, EventArgs e)
        {
            await LoginAsync();
            
        }

        async void LoginButton_OnClickedAsync(object sender, EventArgs e)
        {
            await LoginAsync();
            
        }
        
        async void HelpButton_OnClickAsync(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
            {
                var sAppVersion = "App Version";
                var sForgotPassword = "Forgot Password?";
                var sContactUs = "Contact Us";
                // The returned text is compared with these same locals. A dismissal matches none
                // of them, so nothing happens.
                var sAction = await DisplayActionSheet(null, "Cancel", null,sAppVersion ,sForgotPassword, sContactUs);
                if (sAction == sAppVersion)
                {
                    var helper = DependencyService.Get<IBuildInfo>();
                    string buildDate = helper.Version;
                
                    await UserDialogs.Instance.AlertAsync("App Version: " + buildDate, "Build Information", null);
                }
                    
                // This is a separate if rather than else-if, but the result can equal at most one
                // label, so only one branch runs.
                if (sAction == sForgotPassword)
                {
                    var navPage = new NavigationPage(new ForgotPasswordPage());
                    await Navigation.PushModalAsync(navPage);
                }
                    
                else if (sAction == sContactUs)
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.ContactUsLinkApp);
                    }
                    else
                    {
                        Device.OpenUri(new Uri(AppSettings.ContactUsLinkApp));
                    }
                }
            }
            else
            {
                // Every platform other than Android shows a single help page instead of the action
                // sheet.
                await Navigation.PushModalAsync(NavigationPageHelper.Create(new AppleNeedHelpPage()));
            }
        }
        
        async void SignUpButton_OnClick(object sender, EventArgs e)
        {
            // A malformed link makes new Uri throw. The catch reports it in the background, so the
            // exception never escapes this async void handler, where it would end the app.
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.SignupLinkApp);
                }
                else
                {
                    Device.OpenUri(new Uri(AppSettings.SignupLinkApp));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void PolicyLabelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Uses the same platform split and background error reporting as the sign-up link.
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.PrivacyPolicyLinkApp);
                }
                else
                {
                    Device.OpenUri(new Uri(AppSettings.PrivacyPolicyLinkApp));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void TermsLabelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.TermsOfServiceLinkApp);
                }
                else
                {
                    Device.OpenUri(new Uri(AppSettings.TermsOfServiceLinkApp));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        /// <summary>
        /// Set by every login that passes the case-ID check, for later use by DoUpgradeNowAsync. It
        /// keeps the password after Password.Text is cleared.
        /// </summary>
        string _SavedPassword = "";
        
        public async Task LoginAsync()
        {
            IProgressDialog dlgLoading = null;

            // Empty fields are rejected before the loading dialog is created, so this early return
            // has nothing to hide.
            if (string.IsNullOrEmpty(Email.Text) || string.IsNullOrEmpty(Password.Text))
            {
                await AlertHelper.DisplayAlertAsync(this, "Invalid login", "Please enter a username and a password.");
                return;
            }
            
            try
            {
                dlgLoading = UserDialogs.Instance.Loading("Logging in");
                
                var sEmail = Email.Text.TrimSafe();
                var sPassword = Password.Text;
                
                var response = await RestHelper.GetLoginResponse(sEmail, sPassword);
                
                // The order of checks matters. A 401 still has a completed transport status, so it
                // is tested first. The ResponseStatus test then catches connection failures, OK is
                // handled next, and any other status falls to the final else.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Hiding first keeps the spinner from sitting over the alert.
                    dlgLoading?.Hide();
                    await DisplayAlert("Login Failed",
                        "Your login information was incorrect.", "OK");
                }
                else if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    dlgLoading?.Hide();
                    await DisplayAlert("Login Failed",
                        "Please check your internet connection and try again.", "OK");
                }
                else if (response.StatusCode == HttpStatusCode.OK)
                {
                    dlgLoading?.Hide();
                    var caseID = response.Data.CaseID;
                    var premiumExpiryDate = response.Data.PremiumMembershipExpDate;
                    var appleExpDate = response.Data.AppleMembershipExpDate;


                    // A login without a valid case ID stops here without storing anything, so the
                    // user stays on this page.
                    if (!PrideTor.HelperClasses.CommonHelper.HasValidCaseID(caseID))
                    {
                        string message = "Once the other parent signs up, your account will be matched with theirs and activated. You will receive an email from our system when that happens.";
                        await AlertHelper.DisplayAlertAsync(this, "Account Not Activated", message);
                        return;
                    }


                    // Premium status is judged from both expiry dates in the reply. Without it,
                    // the username and password are kept for the upgrade page, but no token or
                    // user ID is stored.
                    if (!PrideTor.HelperClasses.CommonHelper.HasValidPremiumMembership(premiumExpiryDate, appleExpDate))
                    {
                        AppSettings.Username = sEmail;
                        _SavedPassword = sPassword;

                        if (Device.RuntimePlatform == "iOS")
                        {
                            // iOS only shows a notice here; other platforms get an action sheet
                            // that can open the upgrade page.
                            await UserDialogs.Instance.AlertAsync("Our mobile apps require a Premium plan.",
                                "Premium Account Required");
                        }
                        else
                        {
                            ShowUpgradeAlert();
                        }
                    }
                    else
                    {
                        _SavedPassword = sPassword;
                        // Only this branch stores the token and user ID.
                        AppSettings.AuthToken = response.Data.AuthToken;
                        AppSettings.UserID = response.Data.UserID;

                        RaygunHelper.SetRaygunUser(AppSettings.UserID);

                        // Clears the accepted password from the field; the copy in _SavedPassword
                        // remains.
                        Password.Text = "";

                        ///assigning username in AppSettings///
                        AppSettings.Username = sEmail;

                        if (Device.RuntimePlatform == "Android")
                        {
                            // On Android, registration runs on a background thread and is not
                            // awaited, so RootPage appears without waiting and its exceptions do
                            // not reach the catch below. Other platforms wait for registration
                            // before switching pages.
                            Task.Run(async () => await HubRegistrationHelper.Register());
                        }
                        else
                        {
                            await HubRegistrationHelper.Register();
                        }

                        // Replacing MainPage discards this page and its navigation stack, which
                        // ends the login flow.
                        Xamarin.Forms.Application.Current.MainPage = new RootPage();
                    }
                }
                else
                {
                    // Any other status, for example 500, ends here.
                    dlgLoading?.Hide();
                    await DisplayAlert("Login Failed",
                        "The server could not complete the login. Please try again later.", "OK");
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the request or from reading response.Data. The alert is
                // shown first, then the exception is reported in the background.
                await DisplayAlert("Login Error",
                    "Unknown error while logging in. Please check your connection and try again.",
                    "OK");
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Hide may already have been called in a branch above. Calling it again here
                // covers the exception path.
                dlgLoading?.Hide();
            }
        }
        
        void ShowUpgradeAlert()
        {
            var sMessage = "You must upgrade to a Premium Account Subscription to use this app." +
                           "\n\nSubscriptions start with a 1 month free trial after which you will be charged $5.99 on a 1-month basis." +
                           "\n\nSubscription automatically renews unless auto-renew is turned off at least 24-hours before the end of the current period.";
            
            // Cancel and "Upgrade Now" are the sheet's only choices. The action callback cannot
            // await, so DoUpgradeNowAsync runs unawaited.
            var config = new ActionSheetConfig()
                .SetCancel("Cancel")
                .SetTitle("Premium Account Required")
                .SetMessage(sMessage)
                .Add("Upgrade Now", () => { DoUpgradeNowAsync(); });

            UserDialogs.Instance.ActionSheet(config);
        }
        
        async void DoUpgradeNowAsync()
        {
            // Opens the upgrade page as a modal. It hands over this page, the stored username and
            // _SavedPassword, all set by LoginAsync's non-premium branch just before
            // ShowUpgradeAlert.
            await Navigation.PushModalAsync(NavigationPageHelper.Create(new UpgradeAccountPage(this, AppSettings.Username, _SavedPassword)));
        }
        
        void DoManageSubscription()
        {
            // Opens the platform's subscription management page in the system handler.
            Device.OpenUri(new Uri("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions"));
        }
	}
}
