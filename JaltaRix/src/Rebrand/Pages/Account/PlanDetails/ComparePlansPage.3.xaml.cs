/*
 * Builds the compare-plans sub page by handing its header, footer, body, loading, error and
 * disconnected views to the base page's initializer.
 */
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ComparePlansPage : BaseSubPage
	{
		public ComparePlansPage()
		{
			// These arguments are positional, so their order must match the parameter order of the
			// base InitializeComponent overload being called.
			InitializeComponent(PageHeader, PageFooter, PageBody, LoadingView, ErrorView, DisconnectedView);
		}
	}
}
