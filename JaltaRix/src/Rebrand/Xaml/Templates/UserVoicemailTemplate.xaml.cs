/*
 * Code-behind for a list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserVoicemailTemplate : ViewCell
	{
		public UserVoicemailTemplate()
		{
			// Builds this cell's view tree from its compiled XAML markup.
			InitializeComponent();
		}
	}
}
