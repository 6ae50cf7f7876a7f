using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnreadMessageTemplate : ViewCell
    {
        /// <summary>
        /// Bindings compile against MessagingHistoryCollectionViewModel, so list items should be
        /// that type.
        /// </summary>
        public UnreadMessageTemplate()
        {
            // Builds the subject, date, preview and separator views; without it the cell stays
            // empty.
            InitializeComponent();
        }
    }
}
