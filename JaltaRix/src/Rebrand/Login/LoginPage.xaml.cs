/*
 * Runs the login screen. The email and password entries' focus, text and completion events feed
 * the view model's validation and error flags, and the footer is hidden while an entry has focus.
 * Sign-in can start from the button, the password completion key or the biometric icon. Each of
 * these queues a background task that has the login manager build and validate a request and then
 * calls InitiateLoginProcess. That method disables the button, runs the initial login flow, and
 * then locks the entries on success or clears the password on failure. Other handlers push help or
 * sign-up pages or open legal links, and report exceptions through RaygunHelper.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Pages.Login;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BasePage<LoginPageViewModel>
    {
        /// <summary>
        /// Resolved in the constructor and used by every sign-in path; it stays null if the
        /// constructor throws before the lookup.
        /// </summary>
        private readonly LoginManager _loginManager;

        /// <summary>
        /// Exceptions are reported and swallowed, so a failure here still yields a page, possibly
        /// half set up. InitializeComponent must run first, because PageBody and the other named
        /// controls are created there.
        /// </summary>
        public LoginPage() : base(false, true, false)
        {
            try
            {
                InitializeComponent();
                
                _loginManager = Startup.ServiceProvider.GetService<LoginManager>();
                PageBody.BindingContext = ViewModel;

                // Called on the event tracking service each time a login page is constructed.
                _eventTrackingService.Unidentify();

                InitPage();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnAppearing()
        {
            // Focus goes to the email entry before the base appearing logic runs.
            EmailEntry.FocusEntry();
            
            base.OnAppearing();
        }

        protected override void InitViewModel()
        {
            ViewModel = new LoginPageViewModel();
        }

        protected override void InitPage()
        {
            SetBiometricUI();

            // With version 1.2 and build 34 this shows "v1.2 (34)".
            VersionLabel.Text = "v" + AppInfo.VersionString + " (" + AppInfo.BuildString + ")";
        }

        /// <summary>
        /// The base page's state hooks are empty here, so the loading, loaded, welcome and
        /// disconnected states leave this page unchanged.
        /// </summary>
        protected override void SetLoadingState()
        {
            
        }

        protected override void SetLoadedState()
        {
            
        }

        protected override void SetWelcomeState()
        {
            
        }

        protected override void SetDisconnectedState()
        {
            
        }

        private async void SignInButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // TryRun is not awaited, so this catch only sees errors raised while scheduling.
                // The result of request validation is not checked: InitiateLoginProcess runs
                // whenever the call returns without throwing.
                BackgroundTaskHelper.TryRun(async () =>
                {
                    await _loginManager.CreateAndValidateLoginRequestAsync(ViewModel.Email, ViewModel.Password, false, false);
                    
                    await InitiateLoginProcess();
                });
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Hides the email error while the user edits and resets the entry to its valid look.
        /// </summary>
        private void EmailEntry_Focused()
        {
            ViewModel.EmailErrorIsVisible = false;
            ViewModel.UpdateLoginValidation();
            EmailEntry.UpdateEntryValidState(true);

            PageFooter.IsVisible = false;
        }

        /// <summary>
        /// Re-evaluates on leaving the field. The entry is drawn invalid exactly when the view
        /// model decides the email error should show.
        /// </summary>
        private void EmailEntry_OnUnfocused()
        {
            ViewModel.UpdateLoginValidation();
            ViewModel.UpdateEmailError();
            EmailEntry.UpdateEntryValidState(!ViewModel.EmailErrorIsVisible);

            PageFooter.IsVisible = true;
        }
        
        private void EmailEntry_OnCompleted()
        {
            ViewModel.UpdateLoginValidation();
            // Pressing the completion key on the email field moves the user on to the password.
            PasswordEntry.FocusEntry();
        }

        private void PasswordEntry_Focused()
        {
            ViewModel.PasswordErrorIsVisible = false;
            ViewModel.UpdateLoginValidation();

            PageFooter.IsVisible = false;
        }
        
        private void PasswordEntry_Unfocused()
        {
            ViewModel.UpdateLoginValidation();
            ViewModel.UpdatePasswordError();
            PasswordEntry.UpdateEntryValidState(!ViewModel.PasswordErrorIsVisible);

            PageFooter.IsVisible = true;
        }
        
        private void PasswordEntry_OnCompleted()
        {
            ViewModel.UpdateLoginValidation();
            
            // Validation is refreshed just above, so the keyboard completion key submits only when
            // the sign-in button would also be enabled.
            if (ViewModel.SignInButtonEnabled)
            {
                try
                {
                    BackgroundTaskHelper.TryRun(async () =>
                    {
                        await _loginManager.CreateAndValidateLoginRequestAsync(ViewModel.Email, ViewModel.Password, false, false);
                        
                        await InitiateLoginProcess();
                    });
                }
                catch (Exception exception)
                {
                    RaygunHelper.SendInBackground(exception);
                }
            }
        }

        private void EmailEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.UpdateLoginValidation();
        }
        
        private void PasswordEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.UpdateLoginValidation();
        }

        private async void ForgotPasswordGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new JaltaRix.Rebrand.Pages.Login.ForgotPasswordPage());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        
        /// <summary>
        /// Queued on the main thread because it is called from the background login task.
        /// </summary>
        private void ClearPassword()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ViewModel.Password = "";
            });
        }

        /// <summary>
        /// The icon appears only when biometrics are enabled in AppSettings. Android gets its own
        /// image and every other platform gets the iPhone one.
        /// </summary>
        private void SetBiometricUI()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (AppSettings.BiometricsEnabled)
                {
                    BiometricsIcon.IsVisible = true;

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        BiometricsIcon.ResourceId = "android-biometrics.svg";
                    }
                    else
                    {
                        BiometricsIcon.ResourceId = "iphone-biometrics.svg";
                    }
                }
                else
                {
                    BiometricsIcon.IsVisible = false;
                }
            });
        }

        /// <summary>
        /// Uses the plain Focus method, unlike FocusEntry used by the email completion handler.
        /// </summary>
        private void UsernameEntry_OnCompleted(object sender, EventArgs e)
        {
            try
            {
                PasswordEntry.Focus();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void Password_OnCompletedAsync(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Tapping anywhere on the password frame moves focus into the entry itself.
        /// </summary>
        private void PasswordFrame_OnTap(object sender, EventArgs e)
        {
            try
            {
                PasswordEntry.Focus();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void UseBiometricButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                BackgroundTaskHelper.TryRun(async () =>
                {
                    // Biometric sign-in uses the stored AppSettings username, not the typed email,
                    // and passes true as the third argument.
                    await _loginManager.CreateAndValidateLoginRequestAsync(AppSettings.Username, ViewModel.Password, true, false);
                    
                    await InitiateLoginProcess();
                });
            }
            catch (Exception exception)
            {
                // The alert appears only if scheduling the task throws; failures inside the task
                // do not reach it.
                await DisplayAlert(string.Empty, "An exception occurred. Please try again.", "Dismiss");
                
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Sign-up opens email verification with PushPageAsync, while the forgot password and
        /// contact pages use PushSubPageAsync.
        /// </summary>
        private async void SignUpButton_OnClick(object sender, EventArgs e)
        {
            try
            {
                await PushPageAsync(new VerifyEmailPage());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        
        private async void PolicyLabelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // A malformed link makes the Uri constructor throw, which is caught and reported.
                await Browser.OpenAsync(new Uri(AppSettings.PrivacyPolicyLinkApp));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void TermsLabelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri(AppSettings.TermsOfServiceLinkApp));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void ContactSupportGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new ContactUsPage(true));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Runs on the background task, so every control change is posted to the main thread. The
        /// posted disable is not awaited and may apply after the login flow has already started.
        /// </summary>
        private async Task InitiateLoginProcess()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ViewModel.SignInButtonEnabled = false;
                });

                // The outcome is stored on the view model as well as used for the branch below.
                ViewModel.SignInComplete = await _loginManager.DoInitialLoginFlowAsync();
                
                // On success the entries and button stay disabled, and nothing in this page
                // re-enables them.
                if (ViewModel.SignInComplete)
                {
                    // These calls run inside BeginInvokeOnMainThread, like the lines above and
                    // below.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        EmailEntry.DisableTextEntry();
                        PasswordEntry.DisableTextEntry();

                        SignInButton.IsEnabled = false;
                    });
                }
                else
                {
                    // On failure, or on an exception below, only the password is cleared and the
                    // email is kept for a retry.
                    ClearPassword();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                ClearPassword();
            }
        }

        /// <summary>
        /// Does the same as SignUpButton_OnClick, but is public.
        /// </summary>
        public async void CreateAccountButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PushPageAsync(new VerifyEmailPage());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
