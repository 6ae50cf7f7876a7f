using System;
using System.Threading.Tasks;
using FM.LiveSwitch;
using JaltaRix.Controls.Custom;
using JaltaRix.Droid.Clients;
using JaltaRix.Droid.VideoCalling;
using Xamarin.Forms;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>The head's LiveSwitch client: a call's local and remote media torn down at its end.</summary>
    [Collection("Settings")]
    public class LiveSwitchClientTests
    {
        // VideoCallInstance ends a call with Liveswitch_StopCall (StopRemoteMedia, posted to the main thread) and
        // StopLocalMediaCapture (StopLocalMedia); here the local media stops before the posted cleanup runs.
        [Fact]
        public async Task StopRemoteMedia_AfterTheLocalMediaStopped_DestroysTheRemoteMedia()
        {
            var client = new LiveSwitchClientImplementation(Guid.NewGuid());
            client.CreateLocalMedia(new VideoCallContainer());
            FM.LiveSwitch.RemoteMedia remoteMedia = null;
            await client.CreateDownstreamConnection(new Channel("call-1"),
                new ConnectionInfo { Id = "remote-1", HasAudio = true, HasVideo = true },
                connection => remoteMedia = ((SfuConnection)connection).VideoStream.RemoteMedia);

            client.StopLocalMedia();
            client.StopRemoteMedia();
            await Device.InvokeOnMainThreadAsync(() => { });

            Assert.NotNull(remoteMedia);
            Assert.True(remoteMedia.IsDestroyed);
        }

        // The head's native client (NativeVideoCall's) has no camera capturer before CreateLocalMedia_Async, or ever on
        // a phone without a front camera; flipping the camera or stopping the capture then has nothing to act on.
        [Fact]
        public void NativeClient_WithoutACapturer_FlipsAndStopsWithoutThrowing()
        {
            var client = new NativeVideoCallClient();

            client.SetBackCamera();
            client.SetFrontCamera();
            client.StopCapture();
        }
    }
}
