using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using JaltaRix.Biometrics;
using JaltaRix.Data;
using JaltaRix.Rebrand.Pages.Login.Matching;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.Authentication;
using ALRITRA.Core.DTOs.Login.Results;

namespace JaltaRix.Managers
{
  public class LoginManager
  {
    #region Fields
    
    private readonly TokenApiService _tokenApiService;
    private readonly AppVersionApiService _appVersionApiService;
    private readonly UserDataManager _userDataManager;
    private readonly IBiometricService _biometricsService;
    private readonly IMainNavigationService _mainNavigationService;
   
    // UserDialog
    private IProgressDialog LoadingSpinner;

    #endregion
    
    #region Properties

    public LoginRequest CurrentLoginRequest { get; set; }
    public LoginAttempt CurrentLoginAttempt { get; set; }

    #endregion

    #region Lifecycle

    public LoginManager(TokenApiService tokenApiService, AppVersionApiService appVersionApiService,
      UserDataManager userDataManager, IBiometricService biometricsService, IMainNavigationService mainNavigationService)
    {
      _tokenApiService = tokenApiService;
      _appVersionApiService = appVersionApiService;
      _userDataManager = userDataManager;
      _biometricsService = biometricsService;
      _mainNavigationService = mainNavigationService;
    }

    #endregion

    #region Login Flow Methods

    /// <summary>
    /// This method performs the Initial Login Flow, which is used when a user taps the Login button with their email/password manually set on their LoginRequest object
    /// </summary>
    /// <returns></returns>
    public async Task<bool> DoInitialLoginFlowAsync()
    {
      try
      {
        // Unset the static variable that tells whether or not we should use biometrics on login
        AppSettings.LastAuthorizedUserID = string.Empty;
        
        // Log and Display Spinner
        ShowPopupLoadingSpinner("Signing in");

        // Each step's result is captured but every step still runs, so a failed attempt still
        // reaches the account-type and biometric steps before the combined check below.
        var loginAttemptCreated = await CreateLoginAttemptAsync();
        var loginAttempted = await PerformLoginAttemptAsync();
        var loginResponseProcessed = HandleLoginResponse(loginAttempted);
        var loginTypeDetermined = await DetermineLoginAccountType();
        var biometricsProcessInitiated = await DetermineBiometricLoginFlowAsync();

        // An invalid login still passes this check, because each step returns true for it; the
        // error alert then comes from LoginTypeSetupAsync via HandleInvalidLogin.
        if (loginAttemptCreated && loginAttempted && loginResponseProcessed && loginTypeDetermined &&
            biometricsProcessInitiated)
        {
          // The spinner is left up here so the chosen login path can clear it after its own API
          // calls.
          return await LoginTypeSetupAsync();
        }
        else
        {
          // Log and Remove Spinner
          ClearPopupLoadingSpinner();
          
          return false;
        }
      }
      catch (Exception e)
      {
        // Log and Remove Spinner
        RaygunHelper.SendInBackground(e);
        ClearPopupLoadingSpinner();
        
        // Display Error Message
        await AlertAsync("Sign in failed", "Please try again.");
        return false;
      }
      finally
      {
        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
      }
    }

    /// <summary>
    /// This method performs the Secondary Login Flow, which is used in situations like the user returning from an MFA Verification Code screen or some other extra step is required
    /// </summary>
    /// <returns></returns>
    public async Task<bool> DoSecondaryLoginFlowAsync()
    {
      try
      {
        // Log and Display Spinner
        ShowPopupLoadingSpinner("Signing in");

        // This is the path taken after the MFA code popup closes. It reuses CurrentLoginRequest
        // and CurrentLoginAttempt from the first attempt, so no new LoginAttempt is created.
        var loginAttempted = await PerformLoginAttemptAsync(false, true);
        var loginResponseProcessed = HandleLoginResponse(loginAttempted);
        var loginTypeDetermined = await DetermineLoginAccountType();
        var biometricsProcessInitiated = await DetermineBiometricLoginFlowAsync();

        if (loginAttempted && loginResponseProcessed && loginTypeDetermined && biometricsProcessInitiated)
        {
          return await LoginTypeSetupAsync();
        }
        else
        {
          // Log and Remove Spinner
          ClearPopupLoadingSpinner();
          
          return false;
        }
      }
      catch (Exception e)
      {
        // Log and Remove Spinner
        RaygunHelper.SendInBackground(e);
        ClearPopupLoadingSpinner();
        
        // Display Error Message
        await AlertAsync("Sign in failed", "Please try again.");
        return false;
      }
    }

    /// <summary>
    /// This method performs the Create Account Login Flow, which is used when the user has just created an account with us and wants to automatically log in without hitting the Login button
    /// </summary>
    /// <returns></returns>
    public async Task<bool> DoCreateAccountLoginFlowAsync()
    {
      try
      {
        // Log and Display Spinner
        ShowPopupLoadingSpinner("");
        
        // After account creation, only the username/password call is made, whatever the biometric
        // or MFA state of the request.
        var loginAttemptCreated = await CreateLoginAttemptAsync();
        var loginAttempted = await PerformLoginAttemptAsync(true);
        var loginResponseProcessed = HandleLoginResponse(loginAttempted);
        // Passing true forces the Unmatched account type once a valid auth token is stored.
        var loginTypeDetermined = await DetermineLoginAccountType(true);

        if (loginAttemptCreated && loginAttempted && loginResponseProcessed && loginTypeDetermined)
        {
          // With fromCreateAccount set, the unmatched path stores the account flags but does not
          // push the match page.
          return await LoginTypeSetupAsync(true);
        }
        else
        {
          // Log and Remove Spinner
          ClearPopupLoadingSpinner();
          
          return false;
        }
      }
      catch (Exception e)
      {
        // Log and Remove Spinner
        RaygunHelper.SendInBackground(e);
        ClearPopupLoadingSpinner();
        
        // Display Error Message
        await AlertAsync("Sign in failed", "Please try again.");
        return false;
      }
    }
    
    #endregion
    
    #region Alert / Popup Loading

    private async Task AlertAsync(string title, string message)
    {
      await App.AlertAsync(new AlertConfig
      {
        Title = title,
        Message = message
      });
    }

    /// <summary>
    /// If a spinner already exists, this call only clears it and shows nothing new. Callers that
    /// need a fresh spinner must clear it first.
    /// </summary>
    protected void ShowPopupLoadingSpinner(string message)
    {
      try
      {
        // Get out if Userdialog isn't available
        if (UserDialogs.Instance == null)
          return;

        // Check current status
        if (LoadingSpinner != null)
        {
          // Clear the previous one.
          ClearPopupLoadingSpinner();
        }
        else
        {
          // The spinner is created on the main thread, so LoadingSpinner stays null until that
          // callback runs.
          Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
          {
            try
            {
              LoadingSpinner = UserDialogs.Instance.Loading(message);
              LoadingSpinner.Show();
            }
            catch (Exception e)
            {
              RaygunHelper.SendInBackground(e);
            }
          });
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
      }
    }

    protected void ClearPopupLoadingSpinner()
    {
      try
      {
        // Hiding is queued on the main thread, so calling this more than once is harmless; only
        // the first queued call finds a non-null spinner.
        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
        {
          if (LoadingSpinner != null)
          {
            LoadingSpinner.Hide();
            LoadingSpinner.Dispose();
            LoadingSpinner = null;
          }
        });
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
      }
    }
    
    #endregion

    #region Login Request Creation and Validation
    
    /// <summary>
    /// Creates a new LoginRequest object with the supplied inputs and confirms input validity
    /// </summary>
    /// <param name="username">The username to be used in the login POST and stored in the CurrentLoginRequest</param>
    /// <param name="password">The password to be used in the login POST and stored in the CurrentLoginRequest</param>
    /// <param name="useBiometrics">Whether or not to use biometrics, can be set and stored but has no effect on login logic other than performing a biometric scan if true</param>
    /// <param name="bypassBiometrics">In some cases, the user may not want to use biometrics for a given login attempt. This bypasses and resets the use biometric authentication and alters the login flow logic</param>
    /// <returns></returns>
    public async Task<bool> CreateAndValidateLoginRequestAsync(string username, string password, bool useBiometrics = false, bool bypassBiometrics = false)
    {
      try
      {
        // Create new request object
        CurrentLoginRequest = new LoginRequest(username, password, useBiometrics, bypassBiometrics);

        // Check if biometrics is to be used over password
        if (CurrentLoginRequest.UseBiometrics)
        {
          // If biometrics are to be bypassed, return as true. No biometric scan is necessary since there's no need to perform biometric login.
          if (CurrentLoginRequest.BypassBiometrics)
          {
            return true;
          }
          // Else, perform biometric login
          else
          {
            // The result of the scan decides whether login goes ahead. A cancelled or failed scan
            // returns false.
            return await _biometricsService.PerformScanAsync(BiometricService.BiometricSender.LoginPage);
          }
        }
        
        // Check valid username and password
        if (!string.IsNullOrEmpty(CurrentLoginRequest.Username) && !string.IsNullOrEmpty(CurrentLoginRequest.Password))
        {
          return true;
        }
        
        // Check empty username and password
        if (string.IsNullOrEmpty(CurrentLoginRequest.Username) && string.IsNullOrEmpty(CurrentLoginRequest.Password))
        {
          return false;
        }

        // Check empty username
        if (string.IsNullOrEmpty(CurrentLoginRequest.Username))
        {
          return false;
        }

        // Check empty password
        if (string.IsNullOrEmpty(CurrentLoginRequest.Password))
        {
          return false;
        }

        return false;
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
    }

    /// <summary>
    /// Used for adding MFA Token data to the pending or current LoginRequest
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public async Task<bool> AddMfaTokenToRequest(MfaTokenData data)
    {
      // This throws if CurrentLoginRequest is null, so a request must be created first.
      CurrentLoginRequest.MfaTokenData = data;
      return true;
    }

    /// <summary>
    /// Used to add the UseBiometrics boolean to the pending or current LoginRequest
    /// </summary>
    /// <returns></returns>
    public async Task<bool> AddUseBiometricsToRequest()
    {
      CurrentLoginRequest.UseBiometrics = true;
      return true;
    }
    
    /// <summary>
    /// Processes the LoginResult object received back from the login API
    /// </summary>
    /// <param name="loginAttempted"></param>
    /// <returns></returns>
    public bool HandleLoginResponse(bool loginAttempted)
    {
      try
      {
        // A true result here only means the call returned a response, not that the credentials
        // were accepted; success is judged later from the auth token.
        if (loginAttempted)
        {
          // Check if login result is null and MFA is not needed
          if (CurrentLoginAttempt.LoginResult != null)
          {
            // Store MFA cookie if the API response containers one
            if (!string.IsNullOrEmpty(CurrentLoginAttempt.LoginResult.MfaCookie))
            {
              // An empty MFA cookie never overwrites one already stored.
              AppSettings.MfaCookie = CurrentLoginAttempt.LoginResult.MfaCookie;
            }

            // If returned, set the JaltaRix refresh token
            if (CurrentLoginAttempt.LoginResult.RefreshToken != null &&
                !string.IsNullOrEmpty(CurrentLoginAttempt.LoginResult.RefreshToken.Token))
            {
              // The stored refresh token is only replaced when the response carries a non-empty
              // one.
              AppSettings.RefreshToken = CurrentLoginAttempt.LoginResult.RefreshToken.Token;
            }

            return true;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
    }

    /// <summary>
    /// Creates a new LoginAttempt object to be used for the incoming attempt
    /// </summary>
    /// <returns></returns>
    public async Task<bool> CreateLoginAttemptAsync()
    {
      // Clearing LoggedIn first means an attempt that fails partway leaves the app signed out.
      AppSettings.LoggedIn = false;
      CurrentLoginAttempt = new LoginAttempt();
      return true;
    }
    
    /// <summary>
    /// This is used to perform a login for a specific type of authentication: Manual, Biometric or MFA, and processes the resulting data into either a preset supplied by the API or calls the respective LoginResponse or BiometricLoginResponse.
    /// </summary>
    /// <param name="fromCreateAccount">Tells the login process where to return back to</param>
    /// <param name="isSecondaryLoginAttempt">Determines if the stored information is from a previous login attempt or if it's brand new, such as the case of after returning from the MFA Validation Code window</param>
    /// <returns></returns>
    public async Task<bool> PerformLoginAttemptAsync(bool fromCreateAccount = false, bool isSecondaryLoginAttempt = false)
    {
      try
      {
        // The create-account path skips the biometric and MFA checks below.
        if (fromCreateAccount)
        {
          return await GetLoginResponseAsync(isSecondaryLoginAttempt);
        }
        else
        {
          // Biometrics take priority over MFA data: a biometric request sends its MFA data through
          // the biometric call.
          if (CurrentLoginRequest.UseBiometrics)
          {
            return await GetBiometricLoginResponseAsync(isSecondaryLoginAttempt);
          }
          else
          {
            if (CurrentLoginRequest.MfaTokenData == null)
            {
              return await GetLoginResponseAsync(isSecondaryLoginAttempt);
            }
            else
            {
              return await GetMfaLoginResponseAsync(isSecondaryLoginAttempt);
            }
          }
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
    }

    #region Login Request Queries

    /// <summary>
    /// This will return a LoginResult object containing a LoginResultError object and AuthTokenWrapper that contains the AuthTokenMobile object, each processed read from the JSON response the API returns.
    /// </summary>
    /// <param name="secondaryLoginAttempt"></param>
    /// <returns></returns>
    public async Task<bool> GetLoginResponseAsync(bool secondaryLoginAttempt = false)
    {
      try
      {
        var loginResponse = await _tokenApiService.LegacyLoginAsyncV4(CurrentLoginRequest.Username, CurrentLoginRequest.Password);
        if (loginResponse != null)
        {
          CurrentLoginAttempt.LoginResult = loginResponse;
          // The error code is copied even on success, since HandleInvalidLogin switches on it once
          // no auth token came back.
          CurrentLoginAttempt.LoginResultError = loginResponse.ErrorCode;
          CurrentLoginAttempt.LoginResultErrorMessage = loginResponse.ErrorMessage;
          CurrentLoginAttempt.InitialAttemptSuccess = loginResponse.Success;
          return true;
        }
        else
        {
          return false;
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        
        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
        
        // Display Error Message
        await AlertAsync("Sign in failed", "Please try again.");
        return false;
      }
    }

    /// <summary>
    /// This is used when the login attempt was likely NOT done via a biometric scan.
    /// </summary>
    /// <param name="secondaryLoginAttempt">
    /// This is used to prevent unnecessary approval/calls.
    /// It would be redudant to triple approve the canceled MFA status for example since this is only performed after the MFA Code Window is submitted.
    /// The MFA Code window only appear as a result of a first Login attempt.
    /// </param>
    /// <returns></returns>
    public async Task<bool> GetMfaLoginResponseAsync(bool secondaryLoginAttempt = false)
    {
      try
      {
        var loginResponse = await _tokenApiService.MfaLegacyLoginAsync(CurrentLoginRequest.Username, CurrentLoginRequest.Password, CurrentLoginRequest.MfaTokenData);

        if (loginResponse != null)
        {
          CurrentLoginAttempt.LoginResult = loginResponse;
          CurrentLoginAttempt.LoginResultError = loginResponse.ErrorCode;
          CurrentLoginAttempt.InitialAttemptSuccess = loginResponse.Success;
          return true;
        }
        else
        {
          return false;
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        
        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
        
        // Display Error Message
        await AlertAsync("Sign in failed", "Please try again.");
        return false;
      }
    }

    /// <summary>
    /// This is used when the login attempt was done via a biometric scan.
    /// </summary>
    /// <param name="secondaryLoginAttempt">
    /// This is used to prevent unnecessary approval/calls.
    /// </param>
    /// <returns></returns>
    public async Task<bool> GetBiometricLoginResponseAsync(bool secondaryLoginAttempt = false)
    {
      try
      {
        // The stored biometric token is sent instead of the username and password.
        var loginResponse = await _tokenApiService.BiometricLoginAsync(AppSettings.BiometricToken, CurrentLoginRequest.MfaTokenData);

        if (loginResponse != null)
        {
          // The biometric call wraps its result, so the login result is taken from Value.
          CurrentLoginAttempt.LoginResult = loginResponse.Value;
          CurrentLoginAttempt.LoginResultError = loginResponse.ErrorCode;
          CurrentLoginAttempt.InitialAttemptSuccess = loginResponse.Success;
          return true;
        }
        else
        {
          return false;
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
    }
    
    #endregion
    
    #endregion

    #region Login Flow Processing
    
    /// <summary>
    /// Checks to see if this hardware supports biometric scanning, is valid as denoted by the LoginAccount type and biometrics hasn't been asked of the user before.
    /// </summary>
    /// <returns></returns>
    public async Task<bool> DetermineBiometricLoginFlowAsync()
    {
      // Only perform biometrics check if the hardware supports it
      if (_biometricsService.DoesDeviceSupportBiometrics())
      {
        // Only perform biometrics check if the login attempt wasn't a bad password or invalid e-mail address 
        if (CurrentLoginAttempt.LoginAccountType != LoginResultAccountType.Invalid)
        {
          // Only perform biometrics check if its the user's first time logging in with the app, otherwise this biometrics process can only be performed in account settings
          if (AppSettings.BiometricsInitialPromptDone == false)
          {
            // Performs Passive Check to see if the client had already logged in once via biometrics
            await _biometricsService.InitiateBiometricsProcessAsync(CurrentLoginAttempt.LoginResult.AuthTokenMobile.UserID, BiometricService.BiometricSender.LoginPage);

            return true;
          }
          else
          {
            return true;
          }
        }
        else
        {
          return true;
        }
      }
      else
      {
        return true;
      }
    }
    
    /// <summary>
    /// Determines what the LoginAccountType enum needs to be set to for the incoming login attempt
    /// </summary>
    /// <param name="fromCreateAccount"></param>
    /// <returns></returns>
    public async Task<bool> DetermineLoginAccountType(bool fromCreateAccount = false)
    {
      // An invalid result still returns true here. False is returned only when an exception is
      // thrown, and the type is then also Invalid.
      try
      {
        // Check if login result is empty or field is null
        if (CurrentLoginAttempt.LoginResult == null)
        {
          // Login result invalid
          CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.Invalid;
          return true;
        }
        else
        {
          if (CurrentLoginAttempt.LoginResult.AuthTokenMobile == null)
          {
            // Login result invalid
            CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.Invalid;
            return true;
          }
          else
          {
            if (string.IsNullOrEmpty(CurrentLoginAttempt.LoginResult.AuthTokenMobile.AuthToken))
            {
              // Login result invalid
              CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.Invalid;
              return true;
            }
            else
            {
              // Store the Auth Token from the login result object
              AppSettings.AuthToken = CurrentLoginAttempt.LoginResult.AuthTokenMobile.AuthToken;
              AppSettings.LoggedIn = true;
            }
          }
        }

        // Check if from create account login flow
        if (fromCreateAccount)
        {
          CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.Unmatched;
          return true;
        }
        
        // Check matching
        if (CurrentLoginAttempt.LoginResult.AuthTokenMobile.CaseID != null)
        {
          // Login string is matched
          // Now get subscription
          if (await _userDataManager.GetUserSubscriptionInfo())
          {
            // Check if subscription was found
            if (UserData.UserSubscriptionInfo.HasSubscription)
            {
              // Login string is Subscribed
              CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.MatchedAndSubscribed;
            }
            else
            {
              // Login string is Free
              CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.MatchedAndFree;
            }
          }
          else
          {
            // Sign in failed due to being unable to access user's account
            // Clear UserData 
            UserData.Clear();
            
            // Clear settings
            AppSettings.AuthToken = string.Empty;
            AppSettings.LoggedIn = false;
          
            // Login Invalid
            CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.Invalid;
            return true;
          }
        }
        else
        {
          // Login string is Unmatched
          CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.Unmatched;
        }
        
        return true;
      }
      catch (Exception e)
      {
        // Log
        RaygunHelper.SendInBackground(e);

        // Login Invalid
        AppSettings.AuthToken = string.Empty;
        AppSettings.LoggedIn = false;
        
        CurrentLoginAttempt.LoginAccountType = LoginResultAccountType.Invalid;
        return false;
      }
    }
    
    /// <summary>
    /// Performs the checks and final process of a successful, but unmatched account login
    /// </summary>
    /// <param name="loginPayload"></param>
    /// <param name="fromCreateAccount"></param>
    /// <returns></returns>
    public async Task<bool> PerformUnmatchedLogin(AuthTokenWrapper loginPayload, bool fromCreateAccount = false)
    {
      try
      {
        // Change app flags
        AppSettings.Username = CurrentLoginRequest.Username;
        AppSettings.UserID = loginPayload.UserID;
        // The account type is stored as a number: 1 unmatched, 2 matched and free, 3 matched and
        // subscribed.
        AppSettings.AccountType = 1;
        
        // Now that the login is successful and the UserID has been confirmed, set raygun tag
        RaygunHelper.SetRaygunUser(AppSettings.UserID);
        Startup.ServiceProvider.GetService<IEventTrackingService>().Identify(false);

        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
        
        if (fromCreateAccount == false)
        {
          // Navigate to match account
          await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
          {
            await _mainNavigationService.MainPage_PushAsync(new MatchAccountPage(false, false));
          });
          return true;
        }
        else
        {
          return true;
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
      finally
      {
        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
      }
    }
    
    /// <summary>
    /// Performs the checks and final process of a successful, matched and free login
    /// </summary>
    /// <param name="loginPayload"></param>
    /// <returns></returns>
    public async Task<bool> PerformMatchedAndFreeLogin(AuthTokenWrapper loginPayload)
    {
      try
      {
        // Change app flags
        AppSettings.Username = CurrentLoginRequest.Username;
        AppSettings.UserID = loginPayload.UserID;
        AppSettings.AccountType = 2;
        
        // Now that the login is successful and the UserID has been confirmed, set raygun tag
        RaygunHelper.SetRaygunUser(AppSettings.UserID);
        Startup.ServiceProvider.GetService<IEventTrackingService>().Identify(true);
        
        // Log and Clear the login spinner
        ClearPopupLoadingSpinner();
        
        // Check the app version
        var versionResult = await _appVersionApiService.VersionCheckAsync(true);
        // A null version result, meaning the check could not decide, lets the login continue.
        if (versionResult.HasValue && !versionResult.Value)
        {
          // Display Outdated Page
          App.ShowOutdatedPage();
          return true;
        }
        
        // Navigate to match account
        await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
        {
          await _mainNavigationService.MainPage_PushAsync(new MatchAccountPage(true, false));
        });
        
        return true;
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
      finally
      {
        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
      }
    }
    
    /// <summary>
    /// Performs the checks and final process of a successful, subscribed and free login
    /// </summary>
    /// <param name="loginPayload"></param>
    /// <returns></returns>
    public async Task<bool> PerformMatchedAndSubscribedLogin(AuthTokenWrapper loginPayload)
    {
      try
      {
        // Change app flags
        AppSettings.Username = CurrentLoginRequest.Username;
        AppSettings.UserID = loginPayload.UserID;
        AppSettings.AccountType = 3;
        
        // Now that the login is successful and the UserID has been confirmed, set raygun tag
        RaygunHelper.SetRaygunUser(AppSettings.UserID);
        Startup.ServiceProvider.GetService<IEventTrackingService>().Identify(true);
        
        // Unlike the free path, the spinner stays up during the version check and the data fetch,
        // so it only clears just before entering the app.
        var versionResult = await _appVersionApiService.VersionCheckAsync(true);
        if (versionResult.HasValue && !versionResult.Value)
        {
          // Display Outdated Page
          App.ShowOutdatedPage();
          ClearPopupLoadingSpinner();
          return true;
        }
        else
        {
          // If no remote data, fetch the data from the API before doing anything else      
          if (await _userDataManager.FetchMissingDataAsync(true))
          {
            // Branding is only changed when the fetch succeeds and the server sent a value;
            // otherwise the stored setting is kept.
            if (UserData.BrandConsistencyEnabled != null) AppSettings.UseNewBranding = (bool)UserData.BrandConsistencyEnabled;
          }

          // Log and Clear the login spinner
          ClearPopupLoadingSpinner();
          
          // Enter the application
          _mainNavigationService.EnterApplication();

          return true;
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
      finally
      {
        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
      }
    }
    
    /// <summary>
    /// Handles an invalid login response
    /// </summary>
    /// <returns></returns>
    public async Task<bool> HandleInvalidLogin()
    {
      try
      {
        // Runoff outliers 
        AppSettings.AuthToken = string.Empty;
        
        // Determine which error to display
        switch (CurrentLoginAttempt.LoginResultError)
        {
          case LoginResultError.InvalidCredential:
            // Log and Remove Spinner
            ClearPopupLoadingSpinner();
            
            // Display Error Message
            await AlertAsync("Incorrect email or password", "Please try again");
            return false;
          
          case LoginResultError.SoftLocked:
            // Log and Remove Spinner
            ClearPopupLoadingSpinner();
            
            // Display Error Message
            await AlertAsync("Too many sign in attempts", "Please try again later");
            return false;
          
          case LoginResultError.UnexpectedError:
            // Log and Remove Spinner
            ClearPopupLoadingSpinner();
            
            // Display Error Message
            await AlertAsync("An error has occurred", "Please try again or contact support if the issue persists.");
            return false;
          
          case LoginResultError.MfaRequired:
            // Log and Remove Spinner
            ClearPopupLoadingSpinner();
            
            // Without a login log ID, no popup can be shown and the method returns false with no
            // alert.
            if (CurrentLoginAttempt.LoginResult.LoginLogId.HasValue)
            {
              var mfaPopup = new VerifyCodePopup(CurrentLoginAttempt.LoginResult.LoginLogId.Value, CurrentLoginRequest, CurrentLoginAttempt.LoginResult.ErrorMessage);
              mfaPopup.ShouldUseBiometricLogin = CurrentLoginRequest.UseBiometrics;
              // The login continues from this handler once the popup closes, not from the return
              // value here.
              mfaPopup.Disappearing += MfaPopup_Disappearing;
              await PopupNavigation.Instance.PushAsync(mfaPopup);
              return false;
            }
            else
            {
              return false;
            }
          
          case LoginResultError.BannedUser:
            // Log and Remove Spinner
            ClearPopupLoadingSpinner();
            
            // Display Error Message
            await AlertAsync("", CurrentLoginAttempt.LoginResult.ErrorMessage);
            return false;
          
          case LoginResultError.NoLoginLogProvided:
            // Log and Remove Spinner
            ClearPopupLoadingSpinner();

            // If a biometric scan failed due to no login log
            AppSettings.BiometricsEnabled = false;

            // Display Error Message
            await AlertAsync("Biometrics is disabled on this device", "Log in using your password. You can enable Biometrics in your Account Settings.");
            return false;
          
          default:
            // Log and Remove Spinner
            ClearPopupLoadingSpinner();
            
            // Display Error Message
            await AlertAsync("An error has occurred", "Please try again or contact support if the issue persists.");
            return false;
        }
      }
      catch (Exception e)
      {
        // Log
        RaygunHelper.SendInBackground(e);
        
        // Log and Remove Spinner
        ClearPopupLoadingSpinner();
      
        // Runoff outliers
        await AlertAsync("An error has occurred", "Please try again or contact support if the issue persists.");
        return false;
      }
      finally
      {
        // Remove spinner
        ClearPopupLoadingSpinner();
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Handles the disappearing event of the MFA Validation Code popup
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void MfaPopup_Disappearing(object sender, EventArgs e)
    {
      try
      {
        VerifyCodePopup popup = sender as VerifyCodePopup;

        // A cancelled popup ends the flow with no further message; the MFA prompt already returned
        // false.
        if (popup.IsCancelled)
        {
          return;
        }
        else
        {
          MfaTokenData tokenData = new MfaTokenData()
          {
            LoginLogId = popup.LoginLogId,
            MfaSmsCode = popup.MfaSmsCode
          };
        
          var added = await AddMfaTokenToRequest(tokenData);

          // The popup's biometric flag is applied to the request again before the second attempt,
          // so that attempt goes through the biometric call.
          if (popup.ShouldUseBiometricLogin)
          {
            await AddUseBiometricsToRequest();
            await DoSecondaryLoginFlowAsync();
          }
          else
          {
            await DoSecondaryLoginFlowAsync();
          }
        }
      }
      catch (Exception exception)
      {
        RaygunHelper.SendInBackground(exception);
      }
    }
    
    #endregion

    #region Login Type Setup

    /// <summary>
    /// Checks the CurrentLoginAttempt's LoginAccountType enum and calls the specific login typing process with its corresponding CurrentLoginAttempt's AuthTokenMobile object if not null and invalid is selected which calls a different method that handles and processes the difference error codes
    /// </summary>
    /// <param name="fromCreateAccount"></param>
    /// <returns></returns>
    public async Task<bool> LoginTypeSetupAsync(bool fromCreateAccount = false)
    {
      try
      {
        if (CurrentLoginAttempt != null)
        {
          if (CurrentLoginAttempt.LoginAccountType != null)
          {
            // A type with no matching case falls through to return false.
            switch (CurrentLoginAttempt.LoginAccountType)
            {
              case LoginResultAccountType.Unmatched:
                return await PerformUnmatchedLogin(CurrentLoginAttempt.LoginResult.AuthTokenMobile, fromCreateAccount);
              case LoginResultAccountType.MatchedAndFree:
                return await PerformMatchedAndFreeLogin(CurrentLoginAttempt.LoginResult.AuthTokenMobile);
              case LoginResultAccountType.MatchedAndSubscribed:
                return await PerformMatchedAndSubscribedLogin(CurrentLoginAttempt.LoginResult.AuthTokenMobile);
              case LoginResultAccountType.Invalid:
                return await HandleInvalidLogin();
            }
            return false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      catch (Exception e)
      {
        RaygunHelper.SendInBackground(e);
        return false;
      }
    }
    #endregion
  }
}
