using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    /// <summary>
    /// A custom cell for the co-parent view message infobox
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoparentViewedMessageTemplate : ViewCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CoparentViewedMessageTemplate" /> class.
        /// Creates a new instance of <see cref="CoparentViewedMessageTemplate"/>.
        /// </summary>
        public CoparentViewedMessageTemplate()
        {
            // Required by the framework
            this.InitializeComponent();
        }
    }
}
