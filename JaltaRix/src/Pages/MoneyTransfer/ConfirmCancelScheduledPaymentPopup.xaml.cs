/*
 * Asks the user to confirm cancelling a scheduled payment, with wording for a whole recurring
 * series when the constructor gets true. Only the confirm button sets Confirmed; both other
 * handlers close the popups and leave it false.
 */
using Rg.Plugins.Popup.Services;
using System;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmCancelScheduledPaymentPopup
    {
        /// <summary>
        /// Stays false unless ConfirmButton_Clicked runs.
        /// </summary>
        public bool Confirmed { get; set; }

        public ConfirmCancelScheduledPaymentPopup(bool isRecurring = false)
        {
            // Must run before SetupRecurringUI, which writes to the labels and button this call
            // creates.
            InitializeComponent();
            if (isRecurring)
            {
                SetupRecurringUI();
            }
        }

        private void SetupRecurringUI()
        {
            TitleLabel.Text = "Cancel this recurring payment series?";
            BodyLabel.Text = "By selecting confirm, all future payments will be canceled. Pending payments cannot be canceled.";
            ConfirmButton.Text = "Confirm cancellation";
        }
        private async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        private async void ConfirmButton_Clicked(System.Object sender, EventArgs e)
        {
            // Set before popping so the flag is already true once the popup is removed.
            Confirmed = true;
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        async void Close_PopupPage(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }
    }
}
