/*
 * Defines a Xamarin.Forms cell whose layout comes from XAML compiled at build time.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoparentMessageTemplate : ViewCell
    {
        public CoparentMessageTemplate ()
        {
			// Builds the XAML-defined content; named elements stay null until this runs.
			InitializeComponent ();
		}
    }
}
