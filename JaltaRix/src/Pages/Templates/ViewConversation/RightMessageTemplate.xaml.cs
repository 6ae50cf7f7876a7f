/*
 * Defines a list cell whose layout comes from its paired XAML, compiled at build time rather than
 * parsed at runtime.
 */
using Microsoft.Extensions.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightMessageTemplate : ViewCell
    {
        public RightMessageTemplate()
        {
            // Loads the XAML-defined views into the cell; without this call the cell shows
            // nothing.
            InitializeComponent();
        }
    }
}
