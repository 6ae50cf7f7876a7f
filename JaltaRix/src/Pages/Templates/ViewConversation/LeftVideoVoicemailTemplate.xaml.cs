/*
 * List cell whose layout comes from XAML compiled at build time; no behavior is added here.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftVideoVoicemailTemplate : ViewCell
    {
        public LeftVideoVoicemailTemplate()
        {
            // Builds the cell's controls from its XAML; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
