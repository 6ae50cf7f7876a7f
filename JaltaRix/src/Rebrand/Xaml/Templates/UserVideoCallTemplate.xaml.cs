/*
 * Code-behind for a XAML template that is compiled with the app and loads its markup when
 * constructed.
 */
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserVideoCallTemplate
    {
        public UserVideoCallTemplate()
        {
            // Builds the elements declared in the paired XAML; without this call, that content is
            // never created.
            InitializeComponent();
        }
    }
}
