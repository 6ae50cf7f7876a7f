using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Payments;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentDetailsPage : BaseSubPage<PaymentDetailsPageViewModel>
    {
    }
}
