/*
 * A Xamarin.Forms content view that carries three string bindable properties: a duration, a
 * speaker name and a segment text. Each CLR property only passes through GetValue/SetValue on its
 * static field, and the constructor loads the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StandardRightSegment : ContentView
    {
        /// <summary>
        /// Until set, the value is the literal text "Duration". Bindings default to two-way, so a
        /// value changed on the view is written back to the bound source.
        /// </summary>
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(string), typeof(RightTranscriptSegment), "Duration", BindingMode.TwoWay);

        /// <summary>
        /// Same pattern, with the default text "SpeakerName" and two-way bindings.
        /// </summary>
        public static readonly BindableProperty SpeakerNameProperty = BindableProperty.Create(nameof(SpeakerName), typeof(string), typeof(RightTranscriptSegment), "SpeakerName", BindingMode.TwoWay);

        /// <summary>
        /// Same pattern again, with the default text "SegmentText".
        /// </summary>
        public static readonly BindableProperty SegmentTextProperty = BindableProperty.Create(nameof(SegmentText), typeof(string), typeof(RightTranscriptSegment), "SegmentText", BindingMode.TwoWay);

        public string Duration
        {
            get => (string)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public string SpeakerName
        {
            get => (string)GetValue(SpeakerNameProperty);
            set => SetValue(SpeakerNameProperty, value);
        }

        public string SegmentText
        {
            get => (string)GetValue(SegmentTextProperty);
            set => SetValue(SegmentTextProperty, value);
        }

        public StandardRightSegment()
        {
            // Builds the elements declared in the XAML, so none of them can be used before this
            // call.
            InitializeComponent();
        }
    }
}
