/*
 * Code-behind for a cell deriving from BaseCallCell whose layout comes from build-time-compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCallCell : BaseCallCell
    {
        public VideoCallCell()
        {
            // Loads the compiled XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
