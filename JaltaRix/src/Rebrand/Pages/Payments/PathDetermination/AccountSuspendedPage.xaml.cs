/*
 * Xamarin.Forms page that, from constructor flags and a MoneyTransferManager, shows one of three
 * layouts: an error view, a negative-balance layout with the amount and a pay button, or the
 * suspended-account frame. A missing manager always forces the error view, so every later step can
 * read MtManager without checking it. The pay button opens PayNegativeBalancePage with the
 * manager, the computed amount and this page itself, and the public UpdateLayout swaps the pay
 * button for a submitted notice. Each handler reports exceptions through RaygunHelper instead of
 * letting them escape.
 */
using System;
using Acr.UserDialogs;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.Pages.Payments.NegativeDwollaBalance;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.PathDetermination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountSuspendedPage : BasePage
    {
        /// <summary>
        /// Assigned only when the constructor receives a non-null manager.
        /// </summary>
        MoneyTransferManager MtManager { get; set; }
        decimal AmountNegative { get; set; }
        public AccountSuspendedPage(bool setErrorState = false, bool setNegativeDwollaBalanceState = false, MoneyTransferManager mtManager = null) : base(true, true, true, false)
        {
            InitializeComponent();
            /* We are receiving a null value here.  This would appear this to not be
             intentional since our code is not designed to continue if this state is
             NOT true.  This was causing the app too fail to submit diagnostic when we
             attempted to test the view in an errored state. */

            if (mtManager != null)
            {
                this.MtManager = mtManager;
            }
            else
                setErrorState = true;

            // The return skips both later branches, so an error state never shows the
            // negative-balance layout or the suspended frame.
            if (setErrorState)
            {
                this.SuspendedLayout.IsVisible = false;
                this.ErrorView.IsVisible = true;
                return;
            }

            if (setNegativeDwollaBalanceState)
            {
                if (mtManager != null)
                {
                    // Uses the service-reported negative amount when present; otherwise the
                    // current balance is negated, e.g. a balance of -25.00 gives 25.00 and a
                    // balance of 10.00 gives -10.00.
                    this.AmountNegative = MtManager.Customer.Balance.NegativeBalance != null
                        ? MtManager.Customer.Balance.NegativeBalance.AmountNegative
                        : MtManager.Customer.Balance.CurrentBalance.Value * decimal.MinusOne;
                    // AmountNegative must be set before this call, because SetDwollaAmount reads
                    // it.
                    SetDwollaAmount();
                    ConfigureNegativeBalanceLayout();
                }
            }

            else
            {
                this.AccountSuspendedFrame.IsVisible = true;
            }
        }

        async void PageHeader_InfoIconEvent(System.Object sender, System.EventArgs e)
        {
            try
            {
                await this.ShowPopupPageAsync(new IntroPopups.PaymentsInfoPopup());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetDwollaAmount()
        {
            try
            {
                // Starts from the current balance in currency format, which depends on the current
                // culture.
                this.DwollaBalanceAmountLabel.Text = MtManager.Customer.Balance.CurrentBalance.Value.ToString("C2");
                // When AmountNegative is below zero, e.g. -10.00 from a balance of 10.00, the
                // currency text is replaced by the plain decimal string "-10.00".
                if (AmountNegative < 0)
                {
                    DwollaBalanceAmountLabel.Text = AmountNegative.ToString();
                }
                // The colour follows the current balance, not AmountNegative, so red text and the
                // label value can come from different figures.
                this.DwollaBalanceAmountLabel.TextColor = MtManager.Customer.Balance.CurrentBalance.Value < 0 ? Color.Red : Color.Gray;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ConfigureNegativeBalanceLayout()
        {
            try
            {
                // The pay button shown here is the one UpdateLayout hides after a successful
                // payment.
                this.DwollaPillCTALayout.IsVisible = true;
                this.PayBalanceButton.IsVisible = true;
                this.ResolveBalanceFrame.IsVisible = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void DwollaIconInfo_TappedAsync(System.Object sender, System.EventArgs e)
        {
            try
            {
                await UserDialogs.Instance.AlertAsync("The amount displayed shows how much money is currently being held or moved by Dwolla during payment processing.", "Dwolla balance", "Okay");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void PayNegativeBalanceButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Passes this page along with the manager and the amount computed in the
                // constructor.
                await this.PushSubPageAsync(new PayNegativeBalancePage(MtManager, AmountNegative, this));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async void UpdateLayout(bool paymentsuccessful = false)
        {

            try
            {
                // A false or omitted argument leaves the layout unchanged.
                if (paymentsuccessful == true)
                {
                    // The toast is awaited first, so the pay button is hidden and the submitted
                    // frame is shown only after ShowAsync completes.
                    await Xaml.Components.ToastBar.ShowAsync("Payment submitted!", 3000, false, true, "");
                    this.PayBalanceButton.IsVisible = false;
                    this.PaymentSubmittedFrame.IsVisible = true;

                }
            }


            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }


        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                await this.PushSubPageAsync(new ContactUsPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void TapGestureRecognizer_Tapped_1(System.Object sender, System.EventArgs e)
        {

        }
    }
}
