/*
 * Describes a purchase page that keeps a Braintree customer and a selected card in settable
 * properties. Its two page-opening methods take event-handler arguments so they can be wired to UI
 * events, and fetching the customer is its only async step.
 */
using ALRITRA.Core.DTOs.Subscription.Results;
using ALRITRA.Core.Models.Payments;
using ALRITRA.Core.Models.Subscription;
using System;
using System.Threading.Tasks;

namespace JaltaRix.Interfaces;

public interface IBraintreePurchasePage
{
    CustomerResult _braintreeCustomer { get; set; }

    CreditCardHeader _selectedPaymentMethod { get; set; }

    void SetSelectedPaymentMethod(CreditCardHeader selectedPaymentMethod);

    void AddPaymentMethodToCustomer(CreditCardHeader paymentMethod);

    void OpenSelectPaymentMethodPageAsync(object sender, EventArgs e);

    void OpenAddPaymentMethodPageAsync(object sender, EventArgs e);

    Task FetchBraintreeCustomerAsync();

    bool HasValidSelectedPaymentMethod();
}
