/*
 * Switches between front and back cameras; neither method returns a result.
 */
namespace JaltaRix.XamarinCore.Interfaces.VideoCallingV2
{
    public interface IVideoCallClient
    {
        void SetFrontCamera();
        void SetBackCamera();
    }
}
