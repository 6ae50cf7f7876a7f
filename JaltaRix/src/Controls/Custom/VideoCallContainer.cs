/*
 * Builds a video call screen as stacked, full-size layers in an AbsoluteLayout: remote video at
 * the bottom, the local preview over it, and a hidden poor-connection notice on top.
 * VideoCallContainer owns the three segments and exposes mutators that queue their work on the
 * main thread and pass any exception to RaygunHelper. The two video segments then place the given
 * platform view, with a cover frame over it, in their own inner layouts. The local preview covers
 * the whole screen until SetLocalVideoCallSegmentBounds gives it absolute bounds.
 * RemoveRemoteVideoCallSegmentView removes only what an earlier SetRemoteVideoCallSegmentView
 * added.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace JaltaRix.Controls.Custom
{
    /// <summary>
    /// Layers remote video, local preview and the poor-connection notice, all full size at first.
    /// </summary>
    public class VideoCallContainer : AbsoluteLayout
    {


        /// <summary>
        /// These are set once in the constructor, where each segment is also added to Children;
        /// every queued action reads the property as it stands when the action runs.
        /// </summary>
        public LocalVideoCallSegment LocalVideoCallSegment { get; set; }
        public RemoteVideoCallSegment RemoteVideoCallSegment { get; set; }
        public DisconnectedVideoCallSegment DisconnectedVideoCallSegment { get; set; }

        public VideoCallContainer()
        {
            BackgroundColor = Color.Black;

            LocalVideoCallSegment = new LocalVideoCallSegment()
            {
                BackgroundColor = Color.Black
            };

            // Rectangle(0, 0, 1, 1) with AbsoluteLayoutFlags.All makes x, y, width and height
            // fractions of the container, so the segment fills it: on a 400 by 800 container it
            // gets 0, 0, 400, 800.
            AbsoluteLayout.SetLayoutBounds(LocalVideoCallSegment, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LocalVideoCallSegment, AbsoluteLayoutFlags.All);

            RemoteVideoCallSegment = new RemoteVideoCallSegment()
            {
                BackgroundColor = Color.Black
            };
            AbsoluteLayout.SetLayoutBounds(RemoteVideoCallSegment, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(RemoteVideoCallSegment, AbsoluteLayoutFlags.All);

            // The notice starts hidden; the show and hide methods toggle only IsVisible and never
            // change its bounds.
            DisconnectedVideoCallSegment = new DisconnectedVideoCallSegment()
            {
                BackgroundColor = Color.Black,
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(DisconnectedVideoCallSegment, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(DisconnectedVideoCallSegment, AbsoluteLayoutFlags.All);

            // Add order sets z-order: remote at the bottom, local above it, the notice on top.
            Children.Add(RemoteVideoCallSegment);
            Children.Add(LocalVideoCallSegment);
            Children.Add(DisconnectedVideoCallSegment);
        }

        /// <summary>
        /// All public mutators marshal to the main thread, so they can be called from media
        /// callbacks on any thread; exceptions are reported, not rethrown.
        /// </summary>
        public void SetLocalVideoCallSegmentView(View view)
        {
            // The null check sits inside the queued action, so it tests the property when the main
            // thread runs the action, not when the caller queues it.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (LocalVideoCallSegment != null)
                    {
                        LocalVideoCallSegment.AddLocalVideoView(view);
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        /// <summary>
        /// Example: new Rectangle(16, 16, 120, 160) places a 120 by 160 unit preview 16 units from
        /// the top-left corner, so the remote video shows around it.
        /// </summary>
        public void SetLocalVideoCallSegmentBounds(Rectangle bounds)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Switches the local segment from full-screen proportional bounds to absolute
                    // device units, so the given rectangle must be in units, not fractions.
                    AbsoluteLayout.SetLayoutBounds(LocalVideoCallSegment, bounds);
                    AbsoluteLayout.SetLayoutFlags(LocalVideoCallSegment, AbsoluteLayoutFlags.None);
                    // This makes the segment lay out its content again, so the video and its cover
                    // take the new size.
                    LocalVideoCallSegment.ForceLayout();
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        /// <summary>
        /// After this runs, the other local methods still change the detached segment, but their
        /// changes no longer appear on screen.
        /// </summary>
        public void RemoveLocalVideoCallSegmentView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (LocalVideoCallSegment != null)
                    {
                        // Removes the whole local segment from the container, not just its video;
                        // nothing here adds it back.
                        Children.Remove(LocalVideoCallSegment);
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        /// <summary>
        /// The segment stores the given view as its current one, which
        /// RemoveRemoteVideoCallSegmentView later removes.
        /// </summary>
        public void SetRemoteVideoCallSegmentView(View view)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (RemoteVideoCallSegment != null)
                    {
                        RemoteVideoCallSegment.AddRemoteVideoView(view);
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        /// <summary>
        /// Only the stored view and its cover are removed; the remote segment itself stays in the
        /// container with its black background.
        /// </summary>
        public void RemoveRemoteVideoCallSegmentView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (RemoteVideoCallSegment != null)
                    {
                        RemoteVideoCallSegment.RemoveRemoteVideoView();
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }


        /// <summary>
        /// Brings the notice back to the top after later-added children could cover it.
        /// </summary>
        public void RaiseDisconnectedVideoCallSegment()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (DisconnectedVideoCallSegment != null)
                    {
                        // RaiseChild moves the notice to the end of Children, which draws it above
                        // every sibling.
                        RaiseChild(DisconnectedVideoCallSegment);
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        public void ShowDisconnectedVideoCallSegment()
        {
            // The visibility check runs on the main thread, in order with other queued updates.
            if (DisconnectedVideoCallSegment != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // When the notice is already visible the property is left alone, so
                        // repeated show calls change nothing further.
                        if (!DisconnectedVideoCallSegment.IsVisible)
                            DisconnectedVideoCallSegment.IsVisible = true;
                    }
                    catch (Exception e)
                    {
                        RaygunHelper.SendInBackground(e);
                    }
                });
            }
        }

        public void HideDisconnectedVideoCallSegment()
        {
            if (DisconnectedVideoCallSegment != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Hiding follows the same pattern, so repeated hide calls change nothing
                        // further.
                        if (DisconnectedVideoCallSegment.IsVisible)
                            DisconnectedVideoCallSegment.IsVisible = false;
                    }
                    catch (Exception e)
                    {
                        RaygunHelper.SendInBackground(e);
                    }
                });
            }
        }



    }

    /// <summary>
    /// Rounded, clipped frame holding the local video with its "video is off" cover.
    /// </summary>
    public class LocalVideoCallSegment : Frame
    {
        /// <summary>
        /// The inner layout is the Frame's Content, so the rounded clip applies to both the video
        /// and its cover.
        /// </summary>
        public AbsoluteLayout LocalVideoContainer { get; set; }
        /// <summary>
        /// Holds the view from the latest AddLocalVideoView call; a later call replaces this
        /// reference without removing the older view.
        /// </summary>
        public View VideoView { get; set; }
        public Frame VideoStoppedOverlay { get; set; }
        public LocalVideoCallSegment()
        {
            HasShadow = false;
            // The corner radius and IsClippedToBounds trim the video to rounded corners, and zero
            // padding lets it reach the frame edge.
            CornerRadius = 16;
            Padding = new Thickness(0);
            IsClippedToBounds = true;

            LocalVideoContainer = new AbsoluteLayout();
            Content = LocalVideoContainer;

        }

        /// <summary>
        /// Each call adds a new view and cover without removing earlier ones, so it should run once
        /// per call.
        /// </summary>
        public void AddLocalVideoView(View view)
        {
            try
            {
                VideoView = view;
                // The video fills the inner layout proportionally, just as the segment fills the
                // outer container.
                AbsoluteLayout.SetLayoutBounds(VideoView, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(VideoView, AbsoluteLayoutFlags.All);

                // The cover is built with true here and with false in the remote segment.
                VideoStoppedOverlay = new FMBlockMediaView(true);
                AbsoluteLayout.SetLayoutBounds(VideoStoppedOverlay, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(VideoStoppedOverlay, AbsoluteLayoutFlags.All);

                // The cover is added after the video so it draws on top of it.
                LocalVideoContainer.Children.Add(VideoView);
                LocalVideoContainer.Children.Add(VideoStoppedOverlay);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

    }

    /// <summary>
    /// Uses the same rounded, clipped frame and inner layout as LocalVideoCallSegment, but for the
    /// remote video; unlike the local segment, its current video can be removed again.
    /// </summary>
    public class RemoteVideoCallSegment : Frame
    {
        public AbsoluteLayout RemoteVideoContainer { get; set; }
        public View VideoView { get; set; }
        public Frame VideoStoppedOverlay { get; set; }
        public RemoteVideoCallSegment()
        {
            HasShadow = false;
            CornerRadius = 16;
            Padding = new Thickness(0);
            IsClippedToBounds = true;

            RemoteVideoContainer = new AbsoluteLayout();
            Content = RemoteVideoContainer;
        }

        /// <summary>
        /// Like AddLocalVideoView, this adds without removing anything. A second call with no
        /// removal in between leaves the older pair in the container, and only the newer pair can
        /// be removed later.
        /// </summary>
        public void AddRemoteVideoView(View view)
        {
            try
            {
                VideoView = view;
                AbsoluteLayout.SetLayoutBounds(VideoView, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(VideoView, AbsoluteLayoutFlags.All);

                VideoStoppedOverlay = new FMBlockMediaView(false);
                AbsoluteLayout.SetLayoutBounds(VideoStoppedOverlay, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(VideoStoppedOverlay, AbsoluteLayoutFlags.All);

                // The cover is added second so it draws above the video.
                RemoteVideoContainer.Children.Add(VideoView);
                RemoteVideoContainer.Children.Add(VideoStoppedOverlay);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Removes only the views last stored; Remove does nothing for views not in the container.
        /// </summary>
        public void RemoveRemoteVideoView()
        {
            try
            {
                // The stored references are not cleared, so calling this again finds nothing left
                // to remove.
                RemoteVideoContainer.Children.Remove(VideoView);
                RemoteVideoContainer.Children.Remove(VideoStoppedOverlay);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
    }

    /// <summary>
    /// Full-size notice shown while the connection is being re-established.
    /// </summary>
    public class DisconnectedVideoCallSegment : AbsoluteLayout
    {
        public DisconnectedVideoCallSegment()
        {
            // While visible, this full-size yellow layer sits on top and hides both video layers;
            // the white labels are drawn over it.
            BackgroundColor = Color.Yellow;

            var overlayLabel = new Label()
            {
                Text = "Poor connection.",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            // PositionProportional with width and height of -1 lets the label size itself to its
            // text. x 0.5 centres it, and y 0.4 places it at (container height minus label height)
            // times 0.4: for an 800 unit container and a 30 unit label, y is 308.
            AbsoluteLayout.SetLayoutBounds(overlayLabel, new Rectangle(0.5, 0.4, -1, -1));
            AbsoluteLayout.SetLayoutFlags(overlayLabel, AbsoluteLayoutFlags.PositionProportional);

            Children.Add(overlayLabel);

            var overlay2Label = new Label()
            {
                Text = "Trying to reconnect...",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            // At y 0.5 the second line sits just below the first: for an 800 unit container and a
            // 20 unit label, y is 390.
            AbsoluteLayout.SetLayoutBounds(overlay2Label, new Rectangle(0.5, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(overlay2Label, AbsoluteLayoutFlags.PositionProportional);

            Children.Add(overlay2Label);

        }
    }
}
