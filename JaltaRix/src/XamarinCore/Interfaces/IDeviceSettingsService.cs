/*
 * Two parameterless methods that open settings screens and return nothing.
 */
namespace JaltaRix.XamarinCore.Interfaces
{
    public interface IDeviceSettingsService
    {
        void OpenTPSettings();
        void OpenNativeDeviceSettings();
    }
}
