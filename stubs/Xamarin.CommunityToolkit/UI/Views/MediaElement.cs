// Stands in for Xamarin.CommunityToolkit, which no registry here serves.
// Written from the app's callers (the video playback, calling-setup, payments landing, video popup,
// onboarding and phone-call details pages): a media player view with no media engine behind it on this
// machine. It keeps its source and settings and follows Play/Pause/Stop, AutoPlay and seeks in its state; it never
// opens media, so MediaOpened, MediaEnded and MediaFailed are not raised, CanSeek stays false and
// Duration stays null.
using System;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum MediaElementState
    {
        Closed,
        Playing,
        Paused,
        Stopped
    }

    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(MediaSource), typeof(MediaElement),
            propertyChanged: (b, o, n) => ((MediaElement)b).OnSourceChanged());

        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(
            nameof(AutoPlay), typeof(bool), typeof(MediaElement), true);

        public static readonly BindableProperty IsLoopingProperty = BindableProperty.Create(
            nameof(IsLooping), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty VolumeProperty = BindableProperty.Create(
            nameof(Volume), typeof(double), typeof(MediaElement), 1d);

        public static readonly BindableProperty SpeedProperty = BindableProperty.Create(
            nameof(Speed), typeof(double), typeof(MediaElement), 1d);

        public static readonly BindableProperty ShowsPlaybackControlsProperty = BindableProperty.Create(
            nameof(ShowsPlaybackControls), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty AspectProperty = BindableProperty.Create(
            nameof(Aspect), typeof(Aspect), typeof(MediaElement), Aspect.AspectFit);

        /// <summary>
        /// Here every change of Position raises SeekCompleted at once, including the reset to zero
        /// done by Stop and by a new Source. In Xamarin.CommunityToolkit it is raised only after
        /// the platform player finishes a seek.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(TimeSpan), typeof(MediaElement), TimeSpan.Zero,
            propertyChanged: (b, o, n) => ((MediaElement)b).SeekCompleted?.Invoke(b, EventArgs.Empty));

        public static readonly BindableProperty CurrentStateProperty = BindableProperty.Create(
            nameof(CurrentState), typeof(MediaElementState), typeof(MediaElement), MediaElementState.Closed);

        public event EventHandler MediaOpened;
        public event EventHandler MediaEnded;
        public event EventHandler MediaFailed;
        public event EventHandler SeekCompleted;

        public MediaSource Source
        {
            get => (MediaSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool IsLooping
        {
            get => (bool)GetValue(IsLoopingProperty);
            set => SetValue(IsLoopingProperty, value);
        }

        public double Volume
        {
            get => (double)GetValue(VolumeProperty);
            set => SetValue(VolumeProperty, value);
        }

        public double Speed
        {
            get => (double)GetValue(SpeedProperty);
            set => SetValue(SpeedProperty, value);
        }

        public bool ShowsPlaybackControls
        {
            get => (bool)GetValue(ShowsPlaybackControlsProperty);
            set => SetValue(ShowsPlaybackControlsProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public TimeSpan Position
        {
            get => (TimeSpan)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public MediaElementState CurrentState
        {
            get => (MediaElementState)GetValue(CurrentStateProperty);
            private set => SetValue(CurrentStateProperty, value);
        }

        public MediaElementState State => CurrentState;

        /// <summary>Null: no media is ever opened here, so no length is known.</summary>
        public TimeSpan? Duration => null;

        public bool CanSeek => false;

        public void Play()
        {
            if (Source != null)
                CurrentState = MediaElementState.Playing;
        }

        public void Pause()
        {
            if (CurrentState == MediaElementState.Playing)
                CurrentState = MediaElementState.Paused;
        }

        public void Stop()
        {
            if (CurrentState == MediaElementState.Closed)
                return;
            CurrentState = MediaElementState.Stopped;
            Position = TimeSpan.Zero;
        }

        private void OnSourceChanged()
        {
            CurrentState = Source == null ? MediaElementState.Closed : MediaElementState.Stopped;
            Position = TimeSpan.Zero;
            if (AutoPlay)
                Play();
        }
    }
}
