/*
 * A list cell whose layout is defined in compiled XAML, loaded when the cell is constructed.
 */
using Xamarin.CommunityToolkit.Effects;
using JaltaRix.Rebrand.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HighlightCoparentMessageTemplate : ViewCell
	{
		public HighlightCoparentMessageTemplate()
		{
			// Builds the views declared in the paired XAML; without this call the cell has no
			// content.
			InitializeComponent();
		}
	}
}
