/*
 * Defines a XAML-backed view deriving from BaseCallCell, whose layout is compiled at build time.
 */
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneCallCell : BaseCallCell
    {
        public PhoneCallCell()
        {
            // Builds the XAML-defined layout, so named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
