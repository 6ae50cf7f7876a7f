/*
 * A list or table cell whose content comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CoparentVideoCallTemplate : ViewCell
	{
		public CoparentVideoCallTemplate()
		{
			// Builds the XAML-declared content; without this call the cell stays empty.
			InitializeComponent ();
		}
	}
}
