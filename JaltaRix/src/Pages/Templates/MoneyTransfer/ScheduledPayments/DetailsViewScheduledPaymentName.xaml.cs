/*
 * Defines a StackLayout view whose child elements are declared in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.MoneyTransfer.ScheduledPayments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailsViewScheduledPaymentName : StackLayout
	{
		public DetailsViewScheduledPaymentName()
		{
            // Builds the children declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
	}
}
