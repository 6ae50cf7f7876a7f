/*
 * Code-behind for a list cell whose layout is defined in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class UserPhoneCallTemplate : global::Xamarin.Forms.ViewCell
    {
        public UserPhoneCallTemplate()
        {
            // Loads the cell's views from its paired XAML, which the attribute compiles at build
            // time.
            InitializeComponent();
        }
    }
}
