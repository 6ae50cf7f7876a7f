/*
 * A list cell whose views all come from its compiled XAML; construction just runs
 * InitializeComponent to build them.
 */
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnreadConversationSearchResultTemplate : Xamarin.Forms.ViewCell
    {
        public UnreadConversationSearchResultTemplate()
        {
            InitializeComponent();
        }
    }
}
