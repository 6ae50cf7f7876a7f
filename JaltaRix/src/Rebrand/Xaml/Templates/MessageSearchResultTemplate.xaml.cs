/*
 * Code-behind for a Xamarin.Forms list cell whose layout is defined in XAML and compiled at build
 * time.
 */
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageSearchResultTemplate : ViewCell
    {
        public MessageSearchResultTemplate()
        {
            // Builds the cell's XAML-defined content; without this call the cell has no view.
            InitializeComponent();
        }
    }
}
