namespace JaltaRix.Biometrics;

/// <summary>
/// Implemented per platform so the user can be sent to settings.
/// </summary>
public interface IAppSettingsHelper
{
    /// <summary>
    /// Opens system or app-based settings.
    /// </summary>
    void OpenAppSettings();
}
