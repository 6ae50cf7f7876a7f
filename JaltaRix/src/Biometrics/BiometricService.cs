/*
 * Wraps the Plugin.Fingerprint cross-platform API to check whether biometrics can be used, to
 * prompt the user for a scan, and to store the outcome in AppSettings. Availability and type are
 * read synchronously by blocking on the plugin's async calls. When permission is denied or no
 * biometric is enrolled, alerts can open the app's device settings page through
 * IDeviceSettingsService. A successful scan in ConfigureAuthenticationAsync turns biometrics on.
 * InitiateBiometricsProcessAsync then calls GetBiometricsTokenAsync, which exchanges the refresh
 * token for a biometric token and records its owner, the value that IsBiometricUserIDSame later
 * compares.
 */
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using JaltaRix.XamarinCore.Interfaces;
using ALRITRA.Core.DTOs.Token;

namespace JaltaRix.Biometrics
{
    public class BiometricService : IBiometricService
    {
        #region Injectable Services

        /// <summary>
        /// Only GetBiometricsTokenAsync uses this service, to request the biometric token.
        /// </summary>
        private readonly TokenApiService _tokenApiService;

        #endregion Injectable Services

        #region Constructor

        public BiometricService(
            TokenApiService tokenApiService)
        {
            _tokenApiService = tokenApiService;
        }

        #endregion Constructor

        /// <summary>
        /// Tells the service which screen started a scan, which selects the prompt wording.
        /// LoginPage is 1, so AccountSettings is 2, and a value of 0 matches neither member:
        /// PerformScanAsync then shows the login prompt, while ConfigureAuthenticationAsync shows
        /// the enable prompt.
        /// </summary>
        public enum BiometricSender
        { 
            LoginPage = 1,
            AccountSettings
        }

        /// <summary>
        /// Blocks until the plugin reports whether authentication can run now;
        /// InitiateBiometricsProcessAsync calls it after availability has already come back as
        /// Available.
        /// </summary>
        public bool IsBiometricsAllowedForTP()
        {
            var value = CrossFingerprint.Current.IsAvailableAsync().Result;

            return value;
        }

        /// <summary>
        /// Compares the current UserID, as a string, with the ID saved by GetBiometricsTokenAsync
        /// through userID.ToString(); for example, UserID 42 matches a stored "42".
        /// </summary>
        public bool IsBiometricUserIDSame()
        {
            if (AppSettings.UserID.ToString() != AppSettings.BiometricUserID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blocks on the plugin call, so callers receive the status directly.
        /// </summary>
        public FingerprintAvailability GetBiometricsAvailability()
        {
            var availability = CrossFingerprint.Current.GetAvailabilityAsync().Result;

            return availability;
        }

        /// <summary>
        /// Blocks on the plugin call; DoesDeviceSupportBiometrics reads the result.
        /// </summary>
        public AuthenticationType GetBiometricType()
        {
            var type = CrossFingerprint.Current.GetAuthenticationTypeAsync().Result;

            return type;
        }

        /// <summary>
        /// The condition starts as true, and only Denied and NoFingerprint set it to false, so
        /// Available and every unlisted status, such as NoSensor, return true. An exception is
        /// reported to Raygun and returns false.
        /// </summary>
        public async Task<bool> CheckDeviceSettings()
        {
            bool condition = true;

            try
            {
                var availability = GetBiometricsAvailability();

                switch (availability)
                {
                    case FingerprintAvailability.Available:
                        break;

                    case FingerprintAvailability.Denied:
                        // DisplayAlert returns true when the user taps "Settings". In either case
                        // the method returns false, because the scan cannot run yet.
                        if (await Application.Current.MainPage.DisplayAlert(string.Empty, "DraneVel does not have permission to use biometrics. Go to DraneVel > Permission to grant access.", "Settings", "Cancel"))
                        {
                            DependencyService.Get<IDeviceSettingsService>().OpenTPSettings();
                        }
                        condition = false;
                        break;

                    case FingerprintAvailability.NoFingerprint:
                        if (await Application.Current.MainPage.DisplayAlert(string.Empty, "Biometrics is not currently set up on your device. Please go to Settings and register your biometrics.", "Settings", "Cancel"))
                        {
                            DependencyService.Get<IDeviceSettingsService>().OpenTPSettings();
                        }
                        condition = false;
                        break;
                }

                return condition;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);

                return false;
            }
        }

        /// <summary>
        /// Scans only when CheckDeviceSettings passes and returns the plugin's Authenticated flag.
        /// Unlike ConfigureAuthenticationAsync, it changes no AppSettings values.
        /// </summary>
        public async Task<bool> PerformScanAsync(BiometricSender biometricSender)
        {
            FingerprintAuthenticationResult result;

            if (await CheckDeviceSettings())
            {
                var availability = GetBiometricsAvailability();

                if (biometricSender == BiometricSender.AccountSettings)
                {
                    result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("DraneVel Authentication", "Please scan to enable biometrics"));
                }
                else
                {
                    result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("DraneVel Authentication", "Please login to get access" + Environment.NewLine + Environment.NewLine + "DraneVel is using Biometric Authentication"));
                }
            }
            else
            {
                return false;
            }

            return result.Authenticated;
        }
        /// <summary>
        /// On success, records that biometrics are enabled. When useInitialPromptMessaging is true,
        /// permission-style wording replaces the sender's wording. Any exception, including one
        /// from the plugin, is reported and returns false.
        /// </summary>
        public async Task<bool> ConfigureAuthenticationAsync(BiometricSender biometricSender, bool useInitialPromptMessaging = false)
        {
            FingerprintAuthenticationResult result = null;

            try
            {
                if (useInitialPromptMessaging)
                {
                    // Android first shows an in-app confirmation, and "NOT NOW" returns false
                    // without scanning. Other platforms go straight to the system prompt.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        var okCancel = await Application.Current.MainPage.DisplayAlert("Allow DraneVel to access Biometrics?", "Only programs that you've allowed to access Biometrics can use it.", "OK", "NOT NOW");

                        if (okCancel)
                        {
                            result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("Allow DraneVel to use Biometrics?", "Use Biometrics with DraneVel to sign in. You can always set it up later."));
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("Allow DraneVel to use Biometrics?", "Use Biometrics with DraneVel to sign in. You can always set it up later."));
                    }
                }
                else if (biometricSender == BiometricSender.LoginPage)
                {
                    result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("DraneVel Authentication", "Please login to get access" + Environment.NewLine + Environment.NewLine + "DraneVel is using Biometric Authentication"));
                }
                else
                {
                    result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("DraneVel Authentication", "Please scan to enable biometrics"));
                }

                // Every branch that reaches this line has assigned result, because the only path
                // that skips the scan has already returned.
                if (result.Authenticated)
                {
                    AppSettings.BiometricsEnabled = true;

                    // Marking the first prompt as done makes later calls from
                    // InitiateBiometricsProcessAsync pass false for useInitialPromptMessaging, so
                    // the permission wording appears only once.
                    if (!AppSettings.BiometricsInitialPromptDone)
                    {
                        AppSettings.BiometricsInitialPromptDone = true;
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }
        /// <summary>
        /// Sends the stored refresh token. On success, it saves the issued token and the user's ID
        /// as a string. On failure, it leaves both stored values as they were. Exceptions from the
        /// API call reach the caller.
        /// </summary>
        public async Task<bool> GetBiometricsTokenAsync(int userID)
        {
            var biometricTokenRequest = new BiometricTokenRequest
            {
                RefreshToken = AppSettings.RefreshToken
            };

            var response = await _tokenApiService.IssueBiometricTokenAsync(biometricTokenRequest);

            if (response.Success)
            {
                AppSettings.BiometricToken = response.BiometricToken.Token;
                AppSettings.BiometricUserID = userID.ToString();

                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Drives the whole enrolment flow for one user and reports any exception to Raygun instead
        /// of throwing it.
        /// </summary>
        public async Task InitiateBiometricsProcessAsync(int userID, BiometricSender biometricSender)
        {
            try
            {
                var availability = GetBiometricsAvailability();

                switch (availability)
                {
                    case FingerprintAvailability.Available:
                        // Determine if device is allowed to used Biometric Authentication for DraneVel
                        if (!IsBiometricsAllowedForTP())
                        {
                            // "Close" here and "Cancel" elsewhere only change the button label;
                            // both leave the settings closed.
                            if (await Application.Current.MainPage.DisplayAlert(string.Empty, "DraneVel does not have permission to use biometrics. Go to DraneVel > Permission to grant access.", "Settings", "Close"))
                            {
                                DependencyService.Get<IDeviceSettingsService>().OpenTPSettings();
                            }

                            return;
                        }

                        // Passing the inverse of BiometricsInitialPromptDone shows the permission
                        // wording to a first-time user. A token is requested only after a
                        // successful scan, and the method ignores the token call's bool result.
                        if (await ConfigureAuthenticationAsync(biometricSender, !AppSettings.BiometricsInitialPromptDone))
                        {
                            await GetBiometricsTokenAsync(userID);
                        }

                        break;

                    case FingerprintAvailability.Denied:
                        if (await Application.Current.MainPage.DisplayAlert(string.Empty, "DraneVel does not have permission to use biometrics. Go to DraneVel > Permission to grant access.", "Settings", "Cancel"))
                        {
                            DependencyService.Get<IDeviceSettingsService>().OpenTPSettings();
                        }
                        break;

                    case FingerprintAvailability.NoFingerprint:
                        // Only the account settings screen reports missing enrolment; from the
                        // login page, this status does nothing. The first prompt is marked done
                        // here as well, so the user is not later shown the permission wording.
                        if (biometricSender == BiometricSender.AccountSettings)
                        {
                            if (!AppSettings.BiometricsInitialPromptDone)
                            {
                                AppSettings.BiometricsInitialPromptDone = true;
                            }

                            if (await Application.Current.MainPage.DisplayAlert(string.Empty, "Biometrics is not currently set up on your device. Please go to Settings and register your biometrics.", "Settings", "Cancel"))
                            {
                                DependencyService.Get<IDeviceSettingsService>().OpenTPSettings();
                            }
                        }
                       
                        break;
                    // All remaining statuses end the flow without any alert or scan.
                    case FingerprintAvailability.Unknown:
                    case FingerprintAvailability.NoApi:
                    case FingerprintAvailability.NoImplementation:
                    case FingerprintAvailability.NoPermission:
                    case FingerprintAvailability.NoSensor:
                    case FingerprintAvailability.NoFallback:
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
           
        }
        /// <summary>
        /// Returns true only when the plugin reports Fingerprint or Face, so any other type, such
        /// as None, gives false.
        /// </summary>
        public bool DoesDeviceSupportBiometrics()
        {
            var type = GetBiometricType();

            return type == AuthenticationType.Fingerprint || type == AuthenticationType.Face ? true : false;
        }
    }
}
