/*
 * A Xamarin.Forms list-view cell whose layout is defined entirely in its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Pages.Templates.MoneyTransfer.Requests;
namespace JaltaRix.Pages.Templates.MoneyTransfer.ListViewTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeclinedOrCanceledRequestViewCell : ViewCell
	{
		public DeclinedOrCanceledRequestViewCell()
		{
			// Builds the XAML-defined views; they don't exist before this call.
			InitializeComponent();
		}
	}
}
