/*
 * Code-behind for a list cell whose views are defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CoparentVoicemailTemplate : ViewCell
	{
		/// <summary>
		/// InitializeComponent builds the XAML-defined views; without it the cell shows nothing.
		/// </summary>
		public CoparentVoicemailTemplate() => InitializeComponent();
	}
}
