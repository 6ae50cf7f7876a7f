/*
 * Code-behind of a XAML content view whose constructor only loads its XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemTranscriptSegment : ContentView
    {
        public SystemTranscriptSegment()
        {
            InitializeComponent();
        }
    }
}
