/*
 * A XAML-compiled content view with three string bindable properties (duration, speaker name,
 * segment text) that its markup and callers can bind to; bound values flow one way, from the
 * source into these properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Enums;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StandardLeftSegment : ContentView
    {
        /// <summary>
        /// Until a value is set, each property returns its own name as its default, so an unbound
        /// instance shows text such as "Duration" rather than null.
        /// </summary>
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(string), typeof(RightTranscriptSegment), "Duration", BindingMode.OneWay);
        public static readonly BindableProperty SpeakerNameProperty = BindableProperty.Create(nameof(SpeakerName), typeof(string), typeof(RightTranscriptSegment), "SpeakerName", BindingMode.OneWay);
        public static readonly BindableProperty SegmentTextProperty = BindableProperty.Create(nameof(SegmentText), typeof(string), typeof(RightTranscriptSegment), "SegmentText", BindingMode.OneWay);

        /// <summary>
        /// Reads and writes go through the bindable-property store, so values set from code and
        /// values set through a binding share one slot.
        /// </summary>
        public string Duration
        {
            get { return (string)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }
        public string SpeakerName
        {
            get { return (string)GetValue(SpeakerNameProperty); }
            set { SetValue(SpeakerNameProperty, value); }
        }
        public string SegmentText
        {
            get { return (string)GetValue(SegmentTextProperty); }
            set { SetValue(SegmentTextProperty, value); }
        }
        public StandardLeftSegment()
        {
            // Builds the visual tree from the paired markup; it has to run before any named
            // element is used.
            InitializeComponent();
        }
    }
}
