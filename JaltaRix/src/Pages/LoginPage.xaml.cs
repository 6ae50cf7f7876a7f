/*
 * Runs the sign-in screen. It takes typed credentials or a stored biometric token, checks them,
 * calls the token API and sends the user on according to their account type. Every attempt goes
 * through InitiateLoginProcess, which validates, shows a loading spinner, picks one of four API
 * calls, turns the response into an auth payload, classifies the account, may offer biometric
 * enrollment, and then hands off to a handler for that account type. Failed attempts and MFA
 * challenges go through HandleInvalidLogin; when the MFA popup closes, InitiateLoginProcess runs
 * again with the code the popup collected. State passes between steps through the static
 * AppSettings and UserData, which these methods write as the login moves forward, and most
 * handlers only report exceptions and leave the user on this page.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using PanCardView;
using PhoneNumbers;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;
using JaltaRix.Biometrics;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using JaltaRix.Pages.Navigation;
using JaltaRix.Services;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using JaltaRix.Helpers;
using Xamarin.Forms.PlatformConfiguration;


using JaltaRix.Controls;
using JaltaRix.TPControls;
using Application = Xamarin.Forms.Application;
using Image = Xamarin.Forms.Image;
using View = Xamarin.Forms.View;
using ALRITRA.Core;
using ALRITRA.Core.Authentication;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Login.Results;

namespace JaltaRix.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : BaseContentPage
	{
		/// <summary>
		/// Resolved once from Startup.ServiceProvider in the constructor and never reassigned.
		/// </summary>
		private readonly TokenApiService _tokenApiService;
		private readonly AppVersionApiService _appVersionApiService;
		private readonly UserDataManager _userDataManager;
		private readonly IBiometricService _biometricService;
		private bool _useBiometric;

		
		/// <summary>
		/// Services are resolved before InitializeComponent. Unidentify drops any tracked user, so
		/// a new sign-in starts anonymous; the Perform*Login handlers call Identify again once the
		/// account type is known.
		/// </summary>
		public LoginPage() : base(true, false)
		{
			// Any exception here, including one from InitializeComponent, is only reported, so the
			// page can still appear with some controls not set up.
			try
			{
				_tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
				_appVersionApiService = Startup.ServiceProvider.GetService<AppVersionApiService>();
				_userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
				_biometricService = Startup.ServiceProvider.GetService<IBiometricService>();
				_eventTrackingService.Unidentify();
				InitializeComponent();
				
				// Keeps the layout inside the iOS safe area, clear of the notch and home
				// indicator.
				if (Device.RuntimePlatform == "iOS")
					On<iOS>().SetUseSafeArea(true);

				// Version and build are shown on two lines in every environment not named
				// Production, compared case-insensitively.
				if (!AppSettings.EnvironmentName.Equals("Production", StringComparison.InvariantCultureIgnoreCase))
				{
					BuildNumberLabel.Text = "Version: " + AppInfo.VersionString + "\n" + "Build: " + AppInfo.BuildString;
				}

				// Biometric UI differs by platform: iOS swaps the sign-up labels and names the
				// biometric type, while Android only reveals an image.
				if(Device.RuntimePlatform == "iOS")
				{
					SetBiometricUI();
				}
				
				if( Device.RuntimePlatform == "Android")
				{
					SetBiometricUIAndroid();
				}
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
			
			
		}
		
		
		/// <summary>
		/// Fills the username from the saved AppSettings.Username only when the entry is blank, so
		/// text the user typed before leaving the page and coming back is kept.
		/// </summary>
		protected override void OnAppearing()
		{
			try
			{
				if (string.IsNullOrWhiteSpace(UsernameEntry.Text) && !String.IsNullOrEmpty(AppSettings.Username))
				{
					UsernameEntry.Text = AppSettings.Username;
				}
			}
			catch(Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}
		
		/// <summary>
		/// Runs on the main thread because callers include continuations after awaits and catch
		/// blocks.
		/// </summary>
		private void EmptyPasswordEntry()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				PasswordEntry.Text = "";
			});
		}

		/// <summary>
		/// Only shows the image; when biometrics are off, its visibility is left as the XAML sets
		/// it.
		/// </summary>
		private void SetBiometricUIAndroid()
		{
			if(AppSettings.BiometricsEnabled)
				androidBiometricImage.IsVisible = true;
		}

		/// <summary>
		/// With biometrics enabled, the lower sign-up label replaces the higher one, the
		/// forgot-password button moves to the start, and the biometric label appears. For any
		/// biometric type other than fingerprint or face, the label keeps its XAML text.
		/// </summary>
		private void SetBiometricUI()
		{
			if(AppSettings.BiometricsEnabled)
			{
				LowerSignUpLabel.IsVisible = true;
				HigherSignUpLabel.IsVisible = false;
				
				ForgotPasswordBtn.HorizontalOptions = LayoutOptions.StartAndExpand;
				ForgotPasswordBtn.HorizontalTextAlignment = TextAlignment.Center;
				UseBiometricLabel.IsVisible = true;
				
				var biometricType = _biometricService.GetBiometricType();
				if (biometricType == Plugin.Fingerprint.Abstractions.AuthenticationType.Fingerprint)
					UseBiometricLabel.Text = "Sign in using Touch ID";
				if (biometricType == Plugin.Fingerprint.Abstractions.AuthenticationType.Face)
					UseBiometricLabel.Text = "Sign in using Face ID";
			}
			
		}

		//The username or email Entry is DONE being entered
		private void UsernameEntry_OnCompleted(object sender, EventArgs e)
		{
			try
			{
				// Lets the keyboard's completion key move the user on to the password.
				PasswordEntry.Focus();
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		//When the username border is tapped
		private void UsernameFrame_OnTap(object sender, EventArgs e)
		{
			try
			{
				// Tapping anywhere on the frame focuses its entry, not only the entry itself.
				UsernameEntry.Focus();
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		//The password Entry is DONE being entered
		private  void Password_OnCompletedAsync(object sender, EventArgs e)
		{
			
		}

		//When the password border is tapped
		private void PasswordFrame_OnTap(object sender, EventArgs e)
		{
			try
			{
				PasswordEntry.Focus();
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		/// <summary>
		/// Sends request to authenticate the input credentials against the server for validation
		/// Navigates to either the Match page or into the app if valid, otherwise shows an error popup msg
		/// </summary>
		private async void LoginButton_OnClickedAsync(object sender, EventArgs e)
		{
			try
			{
				// Empty entries leave the request fields null; ValidateLoginRequestAsync then
				// stops with an alert before any network call.
				var loginRequest = CreateLoginRequest();
				await InitiateLoginProcess(loginRequest);
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		/// <summary>
		/// Sends the saved username with no password; the server call authenticates with
		/// AppSettings.BiometricToken, and the device scan happens inside validation. Unlike the
		/// other handlers, an exception here also shows an alert.
		/// </summary>
		private async void UseBiometricButton_OnClickedAsync(object sender, EventArgs clickedEventArgs)
		{
			var loginRequest = new LoginRequest(AppSettings.Username, null);
			
			try
			{
				await InitiateLoginProcess(loginRequest, null, true);
			}
			catch (Exception err)
			{
				await DisplayAlert(string.Empty, "An exception occurred. Please try again.", "Dismiss");
				RaygunHelper.SendInBackground(err);
			}
		}

		/// <summary>
		/// Navigates to the Sign Up page
		/// </summary>
		private async void SignUpButton_OnClick(object sender, EventArgs e)
		{
			try
			{
				await PushNavigationPage(new Signup.VerifyEmail.VerifyEmailPage());
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		/// <summary>
		/// Opens the Privacy Policy URL
		/// </summary>
		private async void PolicyLabelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			try
			{
				// iOS opens links through the IAttachmentDownloader dependency. Other platforms
				// use Xamarin.Essentials Browser, where new Uri throws for a relative or malformed
				// link and the catch below reports it.
				if (Device.RuntimePlatform == Device.iOS)
				{
					await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.PrivacyPolicyLinkApp);
				}
				else
				{
					await Browser.OpenAsync(new Uri(AppSettings.PrivacyPolicyLinkApp));
				}
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		/// <summary>
		/// Opens the Terms of Service URL
		/// </summary>
		private async void TermsLabelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			try
			{
				if (Device.RuntimePlatform == Device.iOS)
				{
					await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.TermsOfServiceLinkApp);
				}
				else
				{
					await Browser.OpenAsync(new Uri(AppSettings.TermsOfServiceLinkApp));
				}
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		private async void ForgotPasswordGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Pushes the page onto the current navigation stack, so back returns here.
				await PushNavigationPage(new Account.ForgotPasswordPage());
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		private async void ContactSupportGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			try
			{
				await PushNavigationPage(new Support.ContactUsPage(true));
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}
		
		#region ----- Access Helper Methods -----
		
		/// <summary>
		/// Central login pipeline. mfaToken is non-null only when MfaPopup_Disappearing calls back
		/// in. useBiometrics switches to token login. isMfaBiometricFlow skips the device scan on
		/// that MFA pass, because the scan already ran before the server asked for MFA.
		/// </summary>
		private async Task InitiateLoginProcess(LoginRequest loginRequest, MfaTokenData mfaToken = null, bool useBiometrics = false, bool isMfaBiometricFlow = false)
		{
			try
			{
				// Cleared first so an earlier session's flag does not survive a failed attempt;
				// DetermineLoginAccountType sets it true only once a payload arrives.
				AppSettings.LoggedIn = false;
				
				// Performs validation and returns an early response if invalid
				var isValid = await ValidateLoginRequestAsync(loginRequest, useBiometrics, isMfaBiometricFlow);
				// Returns before the spinner is shown, so an invalid request leaves nothing to
				// clear.
				if (!isValid) return;
				
				
				ShowPopupLoadingSpinner("Logging in");

				ApiRequestResult<LoginResultV3, LoginResultError> loginResponse;

				// Four routes. No token and no biometrics goes to GetLoginResponseAsync;
				// biometrics plus a token goes to BiometricLoginAsync with the token; and so on
				// for the other two.
				if (mfaToken == null)
				{
				    loginResponse = useBiometrics
					    ? await _tokenApiService.BiometricLoginAsync(AppSettings.BiometricToken)
					    : await GetLoginResponseAsync(loginRequest);
				}
				else
				{
					loginResponse = useBiometrics
						? await _tokenApiService.BiometricLoginAsync(AppSettings.BiometricToken, mfaToken)
						: await GetMfaLoginResponseAsync(loginRequest, mfaToken);
				}

				// GetLoginResponseAsync and GetMfaLoginResponseAsync return null when their API
				// call throws, which ends the attempt here with a general alert.
				if (loginResponse == null)
				{
					ClearPopupLoadingSpinner();
					EmptyPasswordEntry();
					ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
					return;
				}
				
				// An unsuccessful result gives a null payload, which DetermineLoginAccountType
				// maps to Invalid. The failure therefore still reaches PerformLogin and then
				// HandleInvalidLogin, together with the original response.
				var loginPayload = await HandleLoginResponse(loginResponse, loginRequest);
				var loginType = await DetermineLoginAccountType(loginPayload);
				
				// if user is logging in and doesn't have biometrics enabled, ask them if they want to enable it
				await DetermineBiometricLoginFlowAsync(loginType, loginPayload);

				// The enrollment offer above runs before this dispatch, so it appears on this page
				// before any navigation.
				await PerformLogin(loginType, loginPayload, loginRequest, loginResponse, useBiometrics);
				
				// Also reached after successful navigation or after the MFA popup is shown, so the
				// spinner and password are cleared on every path that did not throw.
				ClearPopupLoadingSpinner();
				EmptyPasswordEntry();
				
			}
			catch (Exception err)
			{
				ClearPopupLoadingSpinner();
				EmptyPasswordEntry();
				RaygunHelper.SendInBackground(err);
			}
		}
		
		// if user is logging in and doesn't have biometrics enabled, ask them if they want to enable it
		private async Task DetermineBiometricLoginFlowAsync(LoginResultAccountType loginType, ALRITRA.Core.DTOs.Login.Results.AuthTokenWrapper loginPayload)
		{
			// Enrollment is offered only when the device supports biometrics, the account type is
			// not Invalid and the initial prompt flag is still false. loginPayload cannot be null
			// here, because a null payload always yields Invalid.
			var deviceSupportsBiometrics = _biometricService.DoesDeviceSupportBiometrics();
			var userIsLoggedIn = loginType != LoginResultAccountType.Invalid;
			var biometricsInitialPromptDone = AppSettings.BiometricsInitialPromptDone;
			
			if (deviceSupportsBiometrics && userIsLoggedIn && !biometricsInitialPromptDone)
			{
				await _biometricService.InitiateBiometricsProcessAsync(loginPayload.UserID, BiometricService.BiometricSender.LoginPage);
			}
		}
		
		/// <summary>
		/// Fields stay null instead of becoming empty strings, and the IsNullOrEmpty checks in
		/// validation treat both the same.
		/// </summary>
		private LoginRequest CreateLoginRequest()
		{
			var request = new LoginRequest(null, null);
			if(!String.IsNullOrEmpty(PasswordEntry.Text))
				request.Password = PasswordEntry.Text;
			if(!String.IsNullOrEmpty(UsernameEntry.Text))
				request.Username = UsernameEntry.Text;
			
			
			return request;
		}
		
		/// <summary>
		/// On the biometric path only the scan decides; username and password are not checked.
		/// bypassBiometrics matters only when useBiometrics is true. On the password path the
		/// username is checked first, so with both fields empty only the email alert appears.
		/// </summary>
		private async Task<bool> ValidateLoginRequestAsync(LoginRequest request, bool useBiometrics, bool bypassBiometrics)
		{
			if (useBiometrics)
			{
				if (bypassBiometrics) return true;
				return await _biometricService.PerformScanAsync(BiometricService.BiometricSender.LoginPage);
			}

			if (string.IsNullOrEmpty(request.Username))
			{
				ShowErrorAlert("Invalid Login", "Please enter an email address.");
				return false;
			}

			if (string.IsNullOrEmpty(request.Password))
			{
				ShowErrorAlert("Invalid Login", "Please enter a password.");
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// On success, the MFA cookie and refresh token are stored only when non-empty, so an empty
		/// value never overwrites one already saved. The mobile auth token wrapper is returned;
		/// every other outcome returns null.
		/// </summary>
		private async Task<AuthTokenWrapper> HandleLoginResponse(ApiRequestResult<LoginResultV3, LoginResultError> result, LoginRequest request)
		{
			try
			{
				if (result.Success)
				{
					if (!String.IsNullOrEmpty(result.Value.MfaCookie)) AppSettings.MfaCookie = result.Value.MfaCookie;
					if (!String.IsNullOrEmpty(result.Value.RefreshToken.Token)) AppSettings.RefreshToken = result.Value.RefreshToken.Token;
					// Awaiting Task.FromResult simply yields the value.
					return await Task.FromResult(result.Value.AuthTokenMobile);
				}

				return await Task.FromResult<AuthTokenWrapper>(null);
			}
			catch (Exception err)
			{
				ClearPopupLoadingSpinner();
				EmptyPasswordEntry();
				ShowErrorAlert("Sign in failed", "Please check your internet connection and try again.");
				RaygunHelper.SendInBackground(err);
				return await Task.FromResult<AuthTokenWrapper>(null);
			}
		}
		
		// user is authenticating via 2fa code
		// result of popup will call loginAsync again
		private async void MfaPopup_Disappearing(object sender, EventArgs e)
		{
			try
			{
				// The popup holds the original LoginRequest and the LoginLogId from the server, so
				// the retry does not read the entries again.
				var verifyCodePopup = sender as Rebrand.Pages.Navigation.VerifyCodePopup;
				if (verifyCodePopup.IsCancelled)
				{
					//This indicates they cancelled out of the 2FA screen
					//don't do anything, take them back to the Login page.
					return;
				}

				// Pairs the server's LoginLogId with the code the user entered. A non-null token
				// sends InitiateLoginProcess to the MFA variant of the chosen login call.
				var token = new MfaTokenData
				{
					LoginLogId = verifyCodePopup.LoginLogId,
					MfaSmsCode = verifyCodePopup.MfaSmsCode
				};
				
				// A biometric retry passes isMfaBiometricFlow as true, so validation skips a
				// second scan and the call goes straight to BiometricLoginAsync with the token.
				if (verifyCodePopup.ShouldUseBiometricLogin)
				{
					await InitiateLoginProcess(verifyCodePopup.LoginRequest, token, true, true);
				}
				else
				{
					// login as usual
					await InitiateLoginProcess(verifyCodePopup.LoginRequest, token);
				}
				
				
				
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}
		
		// determines the account type based on the auth object and the subscription info
		private async Task<LoginResultAccountType> DetermineLoginAccountType(AuthTokenWrapper loginPayload)
		{
			try
			{
				if (loginPayload == null)
				{
					return LoginResultAccountType.Invalid;
				}

				// The token and the LoggedIn flag are set before GetUserSubscriptionInfo runs and
				// are rolled back below if it fails. For example, a null CaseID returns Unmatched
				// without the subscription call, while a CaseID with HasSubscription true returns
				// MatchedAndSubscribed.
				AppSettings.AuthToken = loginPayload.AuthToken;
				AppSettings.LoggedIn = true;

				// CaseId is null - no matched cases
				if (loginPayload.CaseID == null)
				{
					return LoginResultAccountType.Unmatched;
				}

				// CaseId NOT null just mean that the user is a matched case with or without subscription

				// will return false when user is invalid thus do a fresh logout
				var success = await _userDataManager.GetUserSubscriptionInfo();
				if (success)
				{
					if (UserData.UserSubscriptionInfo.HasSubscription)
					{
						return LoginResultAccountType.MatchedAndSubscribed;
					}
					
					return LoginResultAccountType.MatchedAndFree;
				}

				// Invalid User Login - perform fresh logout

				UserData.Clear();
				AppSettings.AuthToken = String.Empty;
				AppSettings.LoggedIn = false;
				return LoginResultAccountType.Invalid;

			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
				AppSettings.AuthToken = String.Empty;
				AppSettings.LoggedIn = false;
				return LoginResultAccountType.Invalid;
			}
		}

		// routes the login to the handler for its account type
		private async Task PerformLogin(LoginResultAccountType loginType, AuthTokenWrapper loginPayload, LoginRequest loginRequest, ApiRequestResult<LoginResultV3, LoginResultError> loginResponse, bool useBiometric = false)
		{
			// There is no default branch, so an unlisted value does nothing and relies on the
			// caller's cleanup afterwards.
			switch (loginType)
			{
				case LoginResultAccountType.Unmatched:
					await PerformUnmatchedLogin(loginPayload, loginRequest);
					break;
				case LoginResultAccountType.MatchedAndFree:
					await PerformMatchedAndFreeLogin(loginPayload, loginRequest);
					break;
				case LoginResultAccountType.MatchedAndSubscribed:
					await PerformMatchedAndSubscribedLogin(loginPayload, loginRequest);
					break;
				case LoginResultAccountType.Invalid:
					await HandleInvalidLogin(loginResponse, loginRequest, useBiometric);
					break;
			}
		}

		// handles all non-successful login attempts
		private async Task HandleInvalidLogin(ApiRequestResult<LoginResultV3, LoginResultError> loginResponse, LoginRequest loginRequest, bool useBiometric = false)
		{
			try
			{
				// Cleared for every error code before the switch.
				AppSettings.AuthToken = String.Empty;
		
				switch (loginResponse.ErrorCode)
				{
					case LoginResultError.InvalidLogin:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("Incorrect email or password", "Please try again");
						break;
					case LoginResultError.MaxAttempts:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("Too many sign in attempts", "Please try again later");
						break;
					case LoginResultError.Generic:
						// A Generic outer code with a result value defers to that value's own
						// ErrorCode, so it can still open the MFA popup or turn biometrics off.
						if (loginResponse.Value != null)
						{
							await HandleInvalidLoginInternalResponse_Async(loginResponse.Value, loginRequest, useBiometric);
							break;
						}
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists.");
						break;
					case LoginResultError.MfaRequired:
						// this SHOULD never happen because the internal handler will capture it
						ClearPopupLoadingSpinner();
						// Only the spinner is cleared. The popup gets loginRequest directly, and
						// MfaPopup_Disappearing re-enters the pipeline when the popup closes,
						// keeping the biometric choice through ShouldUseBiometricLogin.
						if (loginResponse.Value.LoginLogId != null)
						{
							var popupCode = new Rebrand.Pages.Navigation.VerifyCodePopup(loginResponse.Value.LoginLogId.Value, loginRequest, loginResponse.ErrorMessage)
							{
								ShouldUseBiometricLogin = useBiometric
							};
							popupCode.Disappearing += MfaPopup_Disappearing;
							await ShowPopupPageAsync(popupCode);
						}

						break;
					case LoginResultError.IncorrectEmailAndPassword:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						// The alert has no title and shows the server's own message as its body.
						ShowErrorAlert("", loginResponse.Value.ErrorMessage);
						break;
					case LoginResultError.BiometricsNotAccepted:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						// Turning off the local flag means SetBiometricUI and
						// SetBiometricUIAndroid no longer show biometric options the next time
						// this page is built.
						AppSettings.BiometricsEnabled = false;
						ShowErrorAlert("Biometrics is disabled on this device", "Log in using your password. You can enable Biometrics in your Account Settings.");
						break;
					default:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists.");
						break;
				}
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
				ClearPopupLoadingSpinner();
				EmptyPasswordEntry();
				ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists.");
			}
		}
		/// <summary>
		/// Mirrors HandleInvalidLogin but switches on the result value's ErrorCode. Here Generic
		/// ends with an alert instead of deferring again, so the two handlers never loop.
		/// </summary>
		private async Task HandleInvalidLoginInternalResponse_Async(LoginResultV3 loginResponseInternal, LoginRequest loginRequest, bool useBiometric = false)
		{			
			try
			{
				AppSettings.AuthToken = String.Empty;
		
				switch (loginResponseInternal.ErrorCode)
				{
					case LoginResultError.InvalidLogin:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("Incorrect email or password", "Please try again");
						break;
					case LoginResultError.MaxAttempts:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("Too many sign in attempts", "Please try again later");
						break;
					case LoginResultError.Generic:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists.");
						break;
					case LoginResultError.MfaRequired:
						ClearPopupLoadingSpinner();
						if (loginResponseInternal.LoginLogId != null)
						{
							var popupCode = new Rebrand.Pages.Navigation.VerifyCodePopup(loginResponseInternal.LoginLogId.Value, loginRequest, loginResponseInternal.ErrorMessage)
							{
								ShouldUseBiometricLogin = useBiometric
							};
							popupCode.Disappearing += MfaPopup_Disappearing;
							await ShowPopupPageAsync(popupCode);
						}

						break;
					case LoginResultError.IncorrectEmailAndPassword:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert($"", loginResponseInternal.ErrorMessage);
						break;
					
					case LoginResultError.BiometricsNotAccepted:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						AppSettings.BiometricsEnabled = false;
						ShowErrorAlert("Biometrics is disabled on this device", "Log in using your password. You can enable Biometrics in your Account Settings.");
						break;
					
					default:
						ClearPopupLoadingSpinner();
						EmptyPasswordEntry();
						ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists.");
						break;
				}
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
				ClearPopupLoadingSpinner();
				EmptyPasswordEntry();
				ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists.");
			}
		}
		// handles the Unmatched case logic for logging in and navigates them based on the login payload
		private async Task PerformUnmatchedLogin(AuthTokenWrapper loginPayload, LoginRequest loginRequest)
		{
			// The saved username is what OnAppearing prefills and what a later biometric login
			// sends.
			AppSettings.Username = loginRequest.Username;
			AppSettings.UserID = loginPayload.UserID;
			AppSettings.AccountType = (int) LoginResultAccountType.Unmatched;
			RaygunHelper.SetRaygunUser(AppSettings.UserID);
			// Identify receives false only for unmatched accounts; both matched handlers pass
			// true.
			Startup.ServiceProvider.GetService<Services.Interfaces.IEventTrackingService>().Identify(false);

			await PushNavigationPage(new Signup.Matching.MatchPage(false));
		}

		private async Task PerformMatchedAndFreeLogin(AuthTokenWrapper loginPayload, LoginRequest loginRequest)
		{
			try
			{
				AppSettings.Username = loginRequest.Username;
				AppSettings.UserID = loginPayload.UserID;
				AppSettings.AccountType = (int)LoginResultAccountType.MatchedAndFree;
				RaygunHelper.SetRaygunUser(AppSettings.UserID);
				Startup.ServiceProvider.GetService<Services.Interfaces.IEventTrackingService>().Identify(true);

				// A false answer means the app is outdated: the outdated page is shown and no
				// navigation happens. A null answer lets the login proceed.
				var result = await _appVersionApiService.VersionCheckAsync(true);
				if (result.HasValue && !result.Value)
				{
					App.ShowOutdatedPage();
					return;
				}

				await PushNavigationPage(new Signup.Matching.MatchPage(true));
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		private async Task PerformMatchedAndSubscribedLogin(AuthTokenWrapper loginPayload, LoginRequest loginRequest)
		{
			try
			{
				AppSettings.Username = loginRequest.Username;
				AppSettings.UserID = loginPayload.UserID;
				AppSettings.AccountType = (int)LoginResultAccountType.MatchedAndSubscribed;
				RaygunHelper.SetRaygunUser(AppSettings.UserID);
				Startup.ServiceProvider.GetService<Services.Interfaces.IEventTrackingService>().Identify(true);

				var result = await _appVersionApiService.VersionCheckAsync(true);
				if (result.HasValue && !result.Value)
				{
					App.ShowOutdatedPage();
					return;
				}

				// The branding flag changes only when the fetch succeeds and returns a value. The
				// app is entered whether or not the fetch succeeded.
				var success = await _userDataManager.FetchMissingDataAsync(true);

				if (success)
				{
					if (UserData.BrandConsistencyEnabled != null)
					{
						AppSettings.UseNewBranding = UserData.BrandConsistencyEnabled.Value;
					}
				}


				// For this account type the main application is entered instead of a match page.
				_mainNavigationService.EnterApplication();
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
			}
		}

		public async Task<ApiRequestResult<LoginResultV3, LoginResultError>> GetLoginResponseAsync(LoginRequest request)
		{
			try
			{
				// The LegacyLogin call returns the result itself; the page reads it through ApiRequestResult.
				var result = await _tokenApiService.LegacyLoginAsyncV4(request.Username, request.Password);
				// The success flag, error code and message are copied out of the raw result, so
				// callers can read it like any other ApiRequestResult. An exception returns null,
				// which InitiateLoginProcess turns into a general error alert.
				return new ApiRequestResult<LoginResultV3, LoginResultError>(result, result.Success, result.ErrorCode, result.ErrorMessage);
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
				return null;
			}
		}

		public async Task<ApiRequestResult<LoginResultV3, LoginResultError>> GetMfaLoginResponseAsync(LoginRequest request, MfaTokenData mfaToken)
		{
			try
			{
				// Same as GetLoginResponseAsync, but the MFA token from the popup is sent with the
				// credentials.
				var result = await _tokenApiService.MfaLegacyLoginAsync(request.Username, request.Password, mfaToken);
				return new ApiRequestResult<LoginResultV3, LoginResultError>(result, result.Success, result.ErrorCode, result.ErrorMessage);
			}
			catch (Exception err)
			{
				RaygunHelper.SendInBackground(err);
				return null;
			}
		}
		#endregion


	}
}
