/*
 * Backs a compiled XAML view with three two-way bindable properties, a float duration and two
 * strings, which its markup or a parent binding can read and set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftTranscriptSegment 
    {
        /// <summary>
        /// Duration starts at 0 until a binding or caller sets it.
        /// </summary>
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(float), typeof(RightTranscriptSegment), 0f, BindingMode.TwoWay);

        public float Duration
        {
            get => (float) GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        /// <summary>
        /// Until a value is bound, the speaker name holds the literal text "SpeakerName".
        /// </summary>
        public static readonly BindableProperty SpeakerNameProperty = BindableProperty.Create("SpeakerName", typeof(string), typeof(RightTranscriptSegment), "SpeakerName", BindingMode.TwoWay);

        public string SpeakerName
        {
            get => (string)GetValue(SpeakerNameProperty);
            set => SetValue(SpeakerNameProperty, value);
        }


        /// <summary>
        /// Until a value is bound, the segment text holds the literal text "SegmentText".
        /// </summary>
        public static readonly BindableProperty SegmentTextProperty = BindableProperty.Create("SegmentText", typeof(string), typeof(RightTranscriptSegment), "SegmentText", BindingMode.TwoWay);

        public string SegmentText
        {
            get => (string)GetValue(SegmentTextProperty);
            set => SetValue(SegmentTextProperty, value);
        }


        public LeftTranscriptSegment()
        {
            // Builds the view from the compiled markup before any of its named elements are used.
            InitializeComponent();
        }
        
            
        protected override void OnBindingContextChanged()
        {
            // Only forwards to the base class, so bindings in the markup follow the new context as
            // usual.
            base.OnBindingContextChanged();
        }
    }
}
