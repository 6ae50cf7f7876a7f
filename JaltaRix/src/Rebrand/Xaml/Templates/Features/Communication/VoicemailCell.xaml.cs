/*
 * Extends the base call cell with a one-way bindable voicemail length string and builds its layout
 * from compiled XAML.
 */
using JaltaRix.Rebrand.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoicemailCell : BaseCallCell
    {
        /// <summary>
        /// Until a binding or setter supplies a value, this returns the literal text
        /// "VoicemailLength", not null or empty.
        /// </summary>
        public static readonly BindableProperty VoicemailLengthProperty = BindableProperty.Create(
            "VoicemailLength",
            typeof(string),
            typeof(VoicemailCell),
            "VoicemailLength",
            BindingMode.OneWay);
        /// <summary>
        /// Reads and writes go through the bindable property store, so bindings and direct sets
        /// share one value.
        /// </summary>
        public string VoicemailLength
        {
            get => (string)GetValue(VoicemailLengthProperty);
            set => SetValue(VoicemailLengthProperty, value);
        }
        public VoicemailCell()
        {
            InitializeComponent();
        }
    }
}
