/*
 * Builds and positions the two video views of a call. The constructor creates a local and a remote
 * VideoCallFrame inside one VideoCallContainerLayout. The Get...Async methods create native
 * texture views on the main thread and keep them in fields, and the Add methods later wrap those
 * views as Forms views and place them in their frames. Each Get call must finish before its
 * matching Add call or SetLocalVideoViewMirror, since those read the field the Get call fills. All
 * view work is marshalled to the main thread.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using JaltaRix.XamarinCore.Controls.VideoCalling;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using LorlaRio;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace JaltaRix.Droid.Managers.VideoCalling
{
    public class NativeVideoCallLayoutManager : IVideoCallLayoutManager, INativeVideoCallLayoutManager
    {

        public VideoCallContainerLayout CallContainer { get; set; }
        public VideoCallFrame LocalVideoCallFrame { get; set; }
        public VideoCallFrame RemoteVideoCallFrame { get; set; }

        private VideoTextureView _localVideoView;
        private VideoTextureView _remoteVideoView;

        public NativeVideoCallLayoutManager()
        {
            CreateVideoCallContainerLayout();
        }

        public void CreateVideoCallContainerLayout()
        {
            LocalVideoCallFrame = new VideoCallFrame(false);
            RemoteVideoCallFrame = new VideoCallFrame(true);
            CallContainer = new VideoCallContainerLayout(LocalVideoCallFrame, RemoteVideoCallFrame);
        }

        public VideoTextureView CreateNativeVideoView(Boolean SetZTop)
        {
            VideoTextureView cameraSource = new VideoTextureView(Android.App.Application.Context);
            return cameraSource;
        }

        public async Task<VideoTextureView> GetNativeLocalVideoViewAsync()
        {
            return await Device.InvokeOnMainThreadAsync(() =>
            {
                // Each call replaces the stored view, so later AddLocalVideo and
                // SetLocalVideoViewMirror act on the most recent one. Mirroring starts on for the
                // local view and off for the remote one.
                _localVideoView = CreateNativeVideoView(true);
                _localVideoView.Mirror = true;
                return _localVideoView;
            });
        }

        public async Task<VideoTextureView> GetNativeRemoteVideoViewAsync()
        {
            return await Device.InvokeOnMainThreadAsync(() =>
            {
                _remoteVideoView = CreateNativeVideoView(false);
                _remoteVideoView.Mirror = false;
                return _remoteVideoView;
            });
        }

        public void AddLocalVideo()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LocalVideoCallFrame.AddVideoView(_localVideoView.ToView());
            });
        }
        public void AddRemoteVideo()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Raising the remote frame puts it above the local frame until UpdateLayout
                    // raises the local frame again.
                    CallContainer.RaiseChild(RemoteVideoCallFrame);
                    RemoteVideoCallFrame.AddVideoView(_remoteVideoView.ToView());
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        public void UpdateLayout()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {

                    var displayInfo = DeviceDisplay.MainDisplayInfo;
                    double width = displayInfo.Width;
                    double height = displayInfo.Height;
                    double density = displayInfo.Density; // This will allow us to get the device density (ex: @1x, @2x)

                    // Sizes are in device-independent units, which are physical pixels divided by
                    // density. For a 1080 by 2340 pixel display at density 3, widthResolution is
                    // 360 and the local frame is 100.8 wide and 218.4 high. The frame is placed at
                    // x 244.2 (360 - 100.8 - 15) and y 40, so its right edge sits 15 units from
                    // the screen's right edge.
                    double widthResolution = (displayInfo.Width / displayInfo.Density);

                    double localVideoViewWidth = width / density * 0.28;
                    double localVideoViewHeight = height / density * 0.28;

                    LocalVideoCallFrame.CornerRadius = 12;
                    CallContainer.RaiseChild(LocalVideoCallFrame);
                    CallContainer.UpdateFrameBounds(LocalVideoCallFrame, new Rectangle(widthResolution - localVideoViewWidth - 15, 40, localVideoViewWidth, localVideoViewHeight), AbsoluteLayoutFlags.None);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        public void SetLocalVideoViewMirror(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _localVideoView.Mirror = value;
            });
        }
    }
}
