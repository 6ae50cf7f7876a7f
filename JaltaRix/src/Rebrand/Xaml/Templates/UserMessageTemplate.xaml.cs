/*
 * Defines a list cell whose layout comes entirely from its paired XAML markup, with no added
 * behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BC=JaltaRix.Rebrand.Xaml;
using VM=JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMessageTemplate : ViewCell
    {
        public UserMessageTemplate()
        {
            // Builds the XAML-declared children; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
