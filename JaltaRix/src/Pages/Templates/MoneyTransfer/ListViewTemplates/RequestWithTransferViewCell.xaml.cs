/*
 * A Xamarin.Forms list view cell whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequestWithTransferViewCell : ViewCell
	{
		public RequestWithTransferViewCell()
		{
			// Builds the cell's views from the XAML; without this call the cell shows nothing.
			InitializeComponent();
		}
	}
}
