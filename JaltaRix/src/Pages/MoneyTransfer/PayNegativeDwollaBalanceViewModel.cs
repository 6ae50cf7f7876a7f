/*
 * Holds a decimal amount and a payment-total response as settable properties, with no logic.
 */
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Pages.MoneyTransfer
{
  public class PayNegativeDwollaBalanceViewModel
  {
    public decimal AmountNegative { get; set; }

    public GetPaymentTotalResponse PaymentTotal { get; set; }
  }
}
