/*
 * Code-behind for a list cell whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Payments {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnseenItemTemplate : ViewCell {
        public UnseenItemTemplate() {
            // Builds the cell's views from the XAML markup.
            InitializeComponent();
        }
    }
}
