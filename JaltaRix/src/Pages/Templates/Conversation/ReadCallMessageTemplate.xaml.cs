/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.Conversation {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadCallMessageTemplate : ViewCell {
        public ReadCallMessageTemplate() {
            // Builds the XAML views; named elements are null before this call.
            InitializeComponent();
        }
    }
}
