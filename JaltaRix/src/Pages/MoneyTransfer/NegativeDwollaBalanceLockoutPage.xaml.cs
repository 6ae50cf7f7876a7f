/*
 * Shows a lockout screen for a customer whose balance is negative. The amount owed is worked out
 * once when the page is built. Each time the page appears, it refetches the customer if a cached
 * flag asks for it, then shows either a pay-now section or a thank-you section with the current
 * balance. Its buttons open the payment page or the contact page.
 */
using System;
using System.Globalization;
using JaltaRix.Managers.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NegativeDwollaBalanceLockoutPage : TPControls.BaseContentPage
    {
        #region "Properties"
        MoneyTransferManager MtManager { get; set; }
        decimal AmountNegative { get; set; }
        #endregion

        #region "Constructor"
        public NegativeDwollaBalanceLockoutPage(MoneyTransferManager mtManager) : base(true, false)
        {
            InitializeComponent();
            MtManager = mtManager;
            // Uses the recorded negative amount when a record exists, otherwise flips the sign of
            // the current balance, so -25.00 becomes 25.00.
            AmountNegative = MtManager.Customer.Balance.NegativeBalance != null ? MtManager.Customer.Balance.NegativeBalance.AmountNegative : MtManager.Customer.Balance.CurrentBalance.Value * -1;
        }
        #endregion

        #region "Event Handlers"
        protected override async void OnAppearing()
        {
            // Clears the flag before fetching so one request leads to one refetch.
            if (App.GetMemoryCache<bool>("refreshNegativeBalance"))
            {
                App.SetMemoryCache<bool>("refreshNegativeBalance", false);
                await MtManager.GetCustomer();
            }
            
            // Runs the view updates on the main thread after the possible await.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Pay-now shows when the balance is below zero with no record, or when a record's
                // paid amount differs from its owed amount.
                PayNowLayout.IsVisible = (MtManager.Customer.Balance.CurrentBalance.Value < 0 && MtManager.Customer.Balance.NegativeBalance == null) || (MtManager.Customer.Balance.NegativeBalance != null && MtManager.Customer.Balance.NegativeBalance.AmountNegative != MtManager.Customer.Balance.NegativeBalance.AmountPaid);
                AmountNegativeLabel.Text = AmountNegative.ToString("C2", CultureInfo.CurrentCulture);

                // Thank-you and the balance appear only when the paid amount exactly equals the
                // owed amount.
                ThankYouLayout.IsVisible = MtManager.Customer.Balance.NegativeBalance != null && MtManager.Customer.Balance.NegativeBalance.AmountNegative == MtManager.Customer.Balance.NegativeBalance.AmountPaid;
                DwollaBalanceLayout.IsVisible = ThankYouLayout.IsVisible;

                if (DwollaBalanceLayout.IsVisible)
                {
                    DwollaBalanceLayout.IsVisible = true;
                    DwollaBalanceLabel.Text = MtManager.Customer.Balance.CurrentBalance.Value.ToString("C2", CultureInfo.CurrentCulture);
                }
            });
        }

        async void PayNegativeBalanceButton_Clicked(object sender, EventArgs e)
        {
            // Passes the amount fixed in the constructor.
            await PushNavigationPage(new PayNegativeDwollaBalancePage(MtManager, AmountNegative));
        }
        async void ContactUs_Tapped(object sender, EventArgs e)
        {
            await PushNavigationPage(new Support.ContactUsPage(false));
        }
        #endregion
    }
}
