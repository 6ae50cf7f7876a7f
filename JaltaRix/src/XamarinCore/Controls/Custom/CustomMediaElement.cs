/*
 * Keeps a media player's wanted and reported state in bindable properties, so bindings and the
 * platform side read the same values. Control runs both ways: Play, Pause, Stop and Seek change
 * CurrentState or Position and fire StateRequested or SeekRequested, while the controller calls
 * move CurrentState from Opening to Playing, Stopped or Closed and raise the public events.
 * Setting Source resets Duration, Position and CurrentState before the new media opens.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.XamarinCore.Controls.Custom
{
    /// <summary>
    /// An audio or video player for the file given by Source (a URL). The element keeps the
    /// player's state: Play, Pause and Stop set the requested state and raise StateRequested,
    /// setting Position raises SeekRequested; the platform side that plays the media reports back
    /// through ICustomMediaElementController (duration, position, opened/ended/failed/seek
    /// completed).
    /// </summary>
    public class CustomMediaElement : View, ICustomMediaElementController
    {
        /// <summary>
        /// Only a changed value calls OnSourceChanged, since bindable properties ignore a set to
        /// the same value.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(CustomMediaElement), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomMediaElement)bindable).OnSourceChanged());
        /// <summary>
        /// With the default true, OnMediaOpened goes straight to Playing with no Play call.
        /// </summary>
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(CustomMediaElement), true);
        public static readonly BindableProperty IsLoopingProperty = BindableProperty.Create(nameof(IsLooping), typeof(bool), typeof(CustomMediaElement), false);
        public static readonly BindableProperty ShowsPlaybackControlsProperty = BindableProperty.Create(nameof(ShowsPlaybackControls), typeof(bool), typeof(CustomMediaElement), false);
        /// <summary>
        /// Speed and Volume default to 1 and are stored as given; nothing here checks their range.
        /// </summary>
        public static readonly BindableProperty SpeedProperty = BindableProperty.Create(nameof(Speed), typeof(double), typeof(CustomMediaElement), 1d);
        public static readonly BindableProperty VolumeProperty = BindableProperty.Create(nameof(Volume), typeof(double), typeof(CustomMediaElement), 1d);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CustomMediaElement), Aspect.AspectFit);
        /// <summary>
        /// Starts Closed. Anyone may set it, but only Play, Pause and Stop also raise
        /// StateRequested.
        /// </summary>
        public static readonly BindableProperty CurrentStateProperty = BindableProperty.Create(nameof(CurrentState), typeof(CustomMediaElementState), typeof(CustomMediaElement), CustomMediaElementState.Closed);
        /// <summary>
        /// Null until the platform side reports a length; while null, CanSeek is false.
        /// </summary>
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(TimeSpan?), typeof(CustomMediaElement), null);
        /// <summary>
        /// Any change of Position raises SeekRequested, including the resets in Stop,
        /// OnSourceChanged and looping, not only Seek; setting the value it already has raises
        /// nothing.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(CustomMediaElement), TimeSpan.Zero,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomMediaElement)bindable).SeekRequested?.Invoke(bindable, EventArgs.Empty));

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public bool IsLooping { get => (bool)GetValue(IsLoopingProperty); set => SetValue(IsLoopingProperty, value); }
        public bool ShowsPlaybackControls { get => (bool)GetValue(ShowsPlaybackControlsProperty); set => SetValue(ShowsPlaybackControlsProperty, value); }
        public double Speed { get => (double)GetValue(SpeedProperty); set => SetValue(SpeedProperty, value); }
        public double Volume { get => (double)GetValue(VolumeProperty); set => SetValue(VolumeProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public CustomMediaElementState CurrentState { get => (CustomMediaElementState)GetValue(CurrentStateProperty); set => SetValue(CurrentStateProperty, value); }
        public TimeSpan? Duration { get => (TimeSpan?)GetValue(DurationProperty); set => SetValue(DurationProperty, value); }
        public TimeSpan Position { get => (TimeSpan)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }

        public double BufferingProgress { get; set; }
        public int VideoHeight { get; set; }
        public int VideoWidth { get; set; }

        /// <summary>
        /// Seeking needs opened media that reports a duration.
        /// </summary>
        public bool CanSeek => Duration.HasValue && CurrentState != CustomMediaElementState.Closed;

        public event EventHandler MediaOpened;
        public event EventHandler MediaEnded;
        public event EventHandler MediaFailed;
        public event EventHandler SeekCompleted;

        /// <summary>
        /// For the platform side: Play, Pause or Stop was asked for, or Position was set.
        /// </summary>
        public event EventHandler StateRequested;
        public event EventHandler SeekRequested;

        /// <summary>
        /// A null or empty Source makes Play do nothing: no state change and no event. Pause and
        /// Stop have no such check.
        /// </summary>
        public void Play()
        {
            if (string.IsNullOrEmpty(Source))
            {
                return;
            }

            CurrentState = CustomMediaElementState.Playing;
            StateRequested?.Invoke(this, EventArgs.Empty);
        }

        public void Pause()
        {
            CurrentState = CustomMediaElementState.Paused;
            StateRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Position is reset before StateRequested fires, so a nonzero position first raises
        /// SeekRequested and the platform side sees zero when it handles the stop.
        /// </summary>
        public void Stop()
        {
            CurrentState = CustomMediaElementState.Stopped;
            Position = TimeSpan.Zero;
            StateRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// No CanSeek check: the position is stored and the request reaches the platform side only
        /// through SeekRequested.
        /// </summary>
        public void Seek(TimeSpan position)
        {
            Position = position;
        }

        /// <summary>
        /// For example, a URL followed by an empty Source gives Duration null, Position zero and
        /// Closed; a second URL gives Opening instead. StateRequested is not raised here.
        /// </summary>
        private void OnSourceChanged()
        {
            Duration = null;
            Position = TimeSpan.Zero;
            CurrentState = string.IsNullOrEmpty(Source) ? CustomMediaElementState.Closed : CustomMediaElementState.Opening;
        }

        /// <summary>
        /// Sets CurrentState before raising MediaOpened, so handlers read the new state; AutoPlay
        /// true gives Playing, false gives Stopped.
        /// </summary>
        void ICustomMediaElementController.OnMediaOpened()
        {
            CurrentState = AutoPlay ? CustomMediaElementState.Playing : CustomMediaElementState.Stopped;
            MediaOpened?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// When looping, Position goes back to zero (raising SeekRequested), CurrentState stays as
        /// it was and MediaEnded is not raised; otherwise Position is kept and the state becomes
        /// Stopped.
        /// </summary>
        void ICustomMediaElementController.OnMediaEnded()
        {
            if (IsLooping)
            {
                Position = TimeSpan.Zero;
                return;
            }

            CurrentState = CustomMediaElementState.Stopped;
            MediaEnded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closed makes CanSeek false; Source is left as it was.
        /// </summary>
        void ICustomMediaElementController.OnMediaFailed()
        {
            CurrentState = CustomMediaElementState.Closed;
            MediaFailed?.Invoke(this, EventArgs.Empty);
        }

        void ICustomMediaElementController.OnSeekCompleted()
        {
            SeekCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
