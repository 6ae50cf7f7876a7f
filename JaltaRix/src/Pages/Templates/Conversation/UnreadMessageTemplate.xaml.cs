using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.Conversation
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class UnreadMessageTemplate : ViewCell
    {
        public UnreadMessageTemplate()
        {
            InitializeComponent();
        }
    }
}
