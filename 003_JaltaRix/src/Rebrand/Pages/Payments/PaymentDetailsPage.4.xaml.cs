using Xamarin.Forms.Xaml;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Payments;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentDetailsPage : BaseSubPage<PaymentDetailsPageViewModel>
    {
        public PaymentDetailsPage(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel selectedPayment) : base(true, true)
        {
            ViewModel = new PaymentDetailsPageViewModel(moneyTransferManager, selectedPayment);
            BindingContext = ViewModel;
        }
    }
}
