/*
 * A StackLayout view defined in compiled XAML; its code-behind only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialsFullDescription : StackLayout
    {
        public InitialsFullDescription()
        {
            // Loads the children declared in the XAML; nothing else in this class populates the
            // layout.
            InitializeComponent();
        }
    }
}
