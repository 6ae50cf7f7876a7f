/*
 * Exposes a duration, speaker name and segment text as bindable properties so the layout built by
 * InitializeComponent can be filled through data binding; each wrapper property reads and writes
 * the BindableProperty store rather than a field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    public partial class RightTranscriptSegment : ContentView
    {
        /// <summary>
        /// TwoWay is the default mode, so a binding that names no mode also writes values set on
        /// the view back to its source; Duration starts at 0.
        /// </summary>
        public static readonly BindableProperty DurationProperty = BindableProperty.Create("Duration", typeof(float), typeof(RightTranscriptSegment), 0f, BindingMode.TwoWay);
        /// <summary>
        /// Until bound, the value is placeholder text equal to the property name, not null or
        /// empty.
        /// </summary>
        public static readonly BindableProperty SpeakerNameProperty = BindableProperty.Create("SpeakerName", typeof(string), typeof(RightTranscriptSegment), "SpeakerName", BindingMode.TwoWay);
        public static readonly BindableProperty SegmentTextProperty = BindableProperty.Create("SegmentText", typeof(string), typeof(RightTranscriptSegment), "SegmentText", BindingMode.TwoWay);
        
        public float Duration
        {
            get => (float)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }
        
        public string SpeakerName
        {
            get => (string)GetValue(SpeakerNameProperty);
            set=> SetValue(SpeakerNameProperty, value);
        }
        
        public string SegmentText
        {
            get =>(string) GetValue(SegmentTextProperty);
            set =>SetValue(SegmentTextProperty,value);
        }
        
        public float TS { get; set; }

        public RightTranscriptSegment()
        {
            // Builds the child elements from the paired XAML.
            InitializeComponent();
        }
    }
}
