/*
 * Code-behind for a StackLayout whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.Requests
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeclinedInitialsAndFullNotes : StackLayout
	{
		public DeclinedInitialsAndFullNotes()
		{
			// Builds the XAML-declared children; named elements are null before this runs.
			InitializeComponent();
		}
	}
}
