/*
 * Declares one platform hook that opens the device's downloads folder.
 */
namespace JaltaRix.Interfaces;

public interface INativeActivity
{
    void OpenDownloadsFolder();
}
