/*
 * Places LiveSwitch's local and remote video views into a VideoCallContainer and sizes the local
 * view. AddView and RemoveView run on the Xamarin.Forms main thread, where they set or remove the
 * container's local or remote segment and update the LocalAdded and RemoteAdded flags. Each then
 * queues Layout, unless a layout is already running. Layout asks the base class for frames using
 * the container's size and a remote count of 0 or 1, applies only the local frame, and then forces
 * the container to lay out. Exceptions in these steps are sent to RaygunHelper and not rethrown.
 */
using System;
using FM.LiveSwitch;
using JaltaRix.Controls.Custom;
using Xamarin.Forms;
using Application = Android.App.Application;
using LayoutManager = FM.LiveSwitch.LayoutManager<Xamarin.Forms.View>;

namespace JaltaRix.Droid.VideoCalling
{
    public class VideoCallLayoutManager : LayoutManager
    {
        public VideoCallContainer VideoCallContainer { get; private set; }

        /// <summary>
        /// Set only while Layout runs, so that AddView and RemoveView do not queue another layout
        /// during one.
        /// </summary>
        private Boolean InLayout;
        /// <summary>
        /// Each flag admits one view of its type; a second view of the same type is ignored until
        /// the first is removed.
        /// </summary>
        private Boolean LocalAdded, RemoteAdded;

        public VideoCallLayoutManager(VideoCallContainer container) : this(container, null)
        {
            // These run after the chained constructor, so only this overload anchors the floating
            // view top-right, with margins of 20 and 40.
            Alignment = FM.LiveSwitch.LayoutAlignment.TopRight;
            FloatMarginX = 20;
            FloatMarginY = 40;
        }

        public VideoCallLayoutManager(VideoCallContainer container, LayoutPreset preset) : base(preset)
        {
            VideoCallContainer = container;
        }

        protected override void AddView(View view)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Only the exact type matches, so a subclass of LocalVideoView or
                    // RemoteVideoView is never placed.
                    if (view.GetType() == typeof(LocalVideoView) && LocalAdded == false)
                    {
                        VideoCallContainer.SetLocalVideoCallSegmentView(view);

                        LocalAdded = true;
                    }
                    if (view.GetType() == typeof(RemoteVideoView) && RemoteAdded == false)
                    {
                        VideoCallContainer.SetRemoteVideoCallSegmentView(view);

                        RemoteAdded = true;
                    }

                    if (InLayout == false)
                    {
                        // Layout is posted through the thread pool back to the main thread, so it
                        // runs as a later callback rather than inside this one.
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate (Object state) { Device.BeginInvokeOnMainThread(Layout); });
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        protected override void RemoveView(View view)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (view.GetType() == typeof(LocalVideoView) && LocalAdded == true)
                    {
                        VideoCallContainer.RemoveLocalVideoCallSegmentView();                      

                        LocalAdded = false;
                    }
                    if (view.GetType() == typeof(RemoteVideoView) && RemoteAdded == true)
                    {
                        VideoCallContainer.RemoveRemoteVideoCallSegmentView();

                        RemoteAdded = false;
                    }

                    if (InLayout == false)
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate (Object state) { Device.BeginInvokeOnMainThread(Layout); });
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        public override void Layout()
        {
            InLayout = true;
            try
            {
                if (VideoCallContainer != null)
                {
                    // Sizes are truncated to int: a 360.7 × 640.9 container is passed as 360 ×
                    // 640.
                    var viewWidth = (int)VideoCallContainer.Width;
                    var viewHeight = (int)VideoCallContainer.Height;

                    if (RemoteAdded == true)
                    {
                        // A remote count of 1 makes the base class compute the local frame as if
                        // one remote view shares the space.
                        var layout = GetLayout(viewWidth, viewHeight, 1);

                        var localFrame = new Rectangle(layout.LocalFrame.X, layout.LocalFrame.Y, layout.LocalFrame.Width, layout.LocalFrame.Height);
                        VideoCallContainer.SetLocalVideoCallSegmentBounds(localFrame);
                    }
                    else 
                    {
                        var layout = GetLayout(viewWidth, viewHeight, 0);

                        var localFrame = new Rectangle(layout.LocalFrame.X, layout.LocalFrame.Y, layout.LocalFrame.Width, layout.LocalFrame.Height);
                        VideoCallContainer.SetLocalVideoCallSegmentBounds(localFrame);
                    }
                }
                VideoCallContainer.ForceLayout();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // The flag is cleared even after an exception, so later adds and removes can still
                // queue layouts.
                InLayout = false;
            }
        }

        protected override void DispatchToMainThread(Action2<object, object> action, object arg1, object arg2)
        {
            // Callbacks from LiveSwitch run on the main thread, and their exceptions are reported
            // there instead of reaching the caller.
            Device.BeginInvokeOnMainThread(() => {
                try
                {
                    action(arg1, arg2);
                }
                catch(Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }
    }
}
