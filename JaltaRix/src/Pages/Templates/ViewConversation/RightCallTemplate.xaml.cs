/*
 * A list cell whose views come from its compiled XAML markup, built when the constructor runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightCallTemplate : ViewCell
    {
        public RightCallTemplate()
        {
            InitializeComponent();
        }
    }
}
