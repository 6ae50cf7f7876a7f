/*
 * Holds the call's container layout and its local and remote VideoCallFrame, with a layout update
 * and a local-view mirror toggle.
 */
using JaltaRix.XamarinCore.Controls.VideoCalling;
namespace JaltaRix.XamarinCore.Interfaces.VideoCallingV2
{
    public interface IVideoCallLayoutManager
    {
        VideoCallContainerLayout CallContainer { get; set; }
        VideoCallFrame LocalVideoCallFrame { get; set; }
        VideoCallFrame RemoteVideoCallFrame { get; set; }

        void UpdateLayout();
        void SetLocalVideoViewMirror(bool mirror);
    }
}
