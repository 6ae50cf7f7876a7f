/*
 * Defines a list cell whose layout comes entirely from its compiled XAML markup.
 */
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoparentAttachmentTemplate : ViewCell
    {
        public CoparentAttachmentTemplate()
        {
            // Loads the XAML visual tree; named elements stay null until this returns.
            InitializeComponent();
        }
    }
}
