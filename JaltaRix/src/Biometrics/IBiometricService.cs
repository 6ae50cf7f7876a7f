using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace JaltaRix.Biometrics;

/// <summary>
/// Defines methods to handle Touch ID and Face ID.
/// </summary>
public interface IBiometricService
{
    /// <summary>
    /// For cold start flow performs the biometric check to determine
    /// if we should show the configure dialog, etc...
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <param name="biometricSender">Biometric operation initator.</param>
    Task InitiateBiometricsProcessAsync(int userID, BiometricService.BiometricSender biometricSender);

    /// <summary>
    /// Checks whether the device supports biometrics.
    /// </summary>
    /// <returns><c>true</c>, if device supports biometrics, otherwise <c>false</c></returns>
    bool DoesDeviceSupportBiometrics();

    /// <summary>
    /// Checks whether the device supports biometrics and leave biometrics
    /// can be run or not - works with simulators whereas 
    /// DoesDeviceSupportBiometrics does not.
    /// </summary>
    bool IsBiometricsAllowedForTP();

    /// <summary>
    /// Gets the biometric type being used on the device.
    /// </summary>
    /// <returns>The biometric type.</returns>
    AuthenticationType GetBiometricType();

    /// <summary>
    /// Configures the authentication.
    /// </summary>
    /// <returns><c>true</c> if authentication is configured (has valid token), otherwise <c>false</c></returns>
    Task<bool> ConfigureAuthenticationAsync(BiometricService.BiometricSender biometricSender, bool useInitialPromptMessaging = false);

    /// <summary>
    /// Gets the current biometric token if set.
    /// </summary>
    /// <returns><c>true</c> if token is VALID value</returns>
    Task<bool> GetBiometricsTokenAsync(int userID);

    /// <summary>
    /// Check Permissions for partially enabled biometrics and route
    /// user to settings or app settings so they can configure access.
    /// </summary>
    /// <returns>If biometrics are fully enabled</returns>
    Task<bool> CheckDeviceSettings();

    /// <summary>
    /// Runs the biometric prompt itself; the bool result reports whether the scan succeeded.
    /// </summary>
    Task<bool> PerformScanAsync(BiometricService.BiometricSender biometricSender);

    /// <summary>
    /// Checks if the biometric token user id is the same as the logged in user
    /// </summary>
    /// <returns><c>true</c> if token is VALID value for current user</returns>
    bool IsBiometricUserIDSame();

    /// <summary>
    /// Returns current available status of biometrics.
    /// </summary>
    /// <returns>The availability.</returns>
    FingerprintAvailability GetBiometricsAvailability();
}
