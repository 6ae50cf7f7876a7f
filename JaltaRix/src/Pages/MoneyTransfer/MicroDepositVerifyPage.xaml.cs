/*
 * Lets the user confirm a bank funding source by entering two small deposit amounts. The verify
 * button is enabled once the second entry is completed with both amounts above zero. The click
 * handler sends both amounts and the funding source ids through the money transfer manager. On
 * success it pops the page and shows a toast. On failure it refreshes the attempts warning and
 * leaves the page when the error reports too many tries. FundingSource is shared state: set in the
 * constructor, replaced by each response's value and read by the attempt display.
 */
using System;
using System.Drawing;
using Acr.UserDialogs;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MicroDepositVerifyPage : BaseContentPage
    {

        /// <summary>
        /// Supplies the Id and ExternalId sent with each request and the attempt count shown to the
        /// user; replaced by the server's copy after each verification call.
        /// </summary>
        private GetMoneyTransferFundingSourceResponse FundingSource { get; set; }

        private MoneyTransferManager MoneyTransferManager { get; set; }

        public MicroDepositVerifyPage(MoneyTransferManager mtm, GetMoneyTransferFundingSourceResponse fundingSource) : base(true, false) 
        {
            InitializeComponent();

            MoneyTransferManager = mtm;
            FundingSource = fundingSource;
            // Shows the warning from the start so a user who already failed attempts sees how many
            // remain; the button stays disabled until both amounts are entered.
            ShowAttemptCount();
            VerifyButton.SetIsEnabled(false);
        }

        private async void VerifyButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner("");

                var request = new VerifyMicroDepositRequest();
                request.Id = FundingSource.Id;
                request.ExternalId = FundingSource.ExternalId;

                if (MoneyEntryAmount1.Amount.HasValue)
                    request.Amount1 = MoneyEntryAmount1.Amount.Value;
                if (MoneyEntryAmount2.Amount.HasValue)
                    request.Amount2 = MoneyEntryAmount2.Amount.Value;

                // The assignments above run only for present values, so this returns before any
                // request when either amount is missing, clearing the spinner first so it does not
                // stay over the alert.
                if (!MoneyEntryAmount1.Amount.HasValue || !MoneyEntryAmount2.Amount.HasValue)
                {
                    ClearPopupLoadingSpinner();
                    ShowErrorAlert("", "Please enter valid amounts");
                    return;
                }
                // Only an upper bound is checked here, so 0.16 is rejected while zero passes this
                // check.
                if (request.Amount1 > 0.15m || request.Amount2 > 0.15m)
                {
                    ClearPopupLoadingSpinner();
                    ShowErrorAlert("", "Amounts must be more than $0.01 and less than $0.15");
                    return;
                }

                var response = await MoneyTransferManager.VerifyMicroDeposit(request);

                // Taken even on failure so that ShowAttemptCount below reflects the attempt just
                // made.
                if (response.Value != null)
                    FundingSource = response.Value;

                if (response.Success)
                {
                    ClearPopupLoadingSpinner();
                    // The page is popped before the toast, so the toast appears over the previous
                    // page.
                    await Navigation.PopAsync();

                    var config = new ToastConfig("Bank added successfully.")
                    {
                        Position = ToastPosition.Top,
                        Duration = TimeSpan.FromSeconds(3),
                        Icon = "checkmark_white.png",
                        MessageTextColor = Xamarin.Forms.Color.FromHex("#1e1e1e"),
                        BackgroundColor = Xamarin.Forms.Color.FromHex("#68c4a4")
                    };
                    UserDialogs.Instance.Toast(config);
                }
                else
                {
                    ClearPopupLoadingSpinner();
                    ShowAttemptCount();

                    if (response.ErrorCode == VerifyFundingSourceMicroDepositError.NumberOfTries)
                    {
                        ShowErrorAlert("Maximum attempts reached", response.ErrorMessage);

                        // With no tries left the page is closed after the alert instead of
                        // allowing another attempt.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        ShowErrorAlert("", "We were unable to process your request. Please address the following errors and try again: " + response.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported in the background, then the spinner is cleared so the
                // user can retry.
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
                ShowErrorAlert("", "We were unable to process your request. Please try again.");
            }
        }

        private void ShowAttemptCount()
        {
            // The frame is only ever made visible here; a count of zero leaves it at its default.
            if (FundingSource.MicroDepositVerifyAttempts > 0)
                AttemptsWarningFrame.IsVisible = true;

            // One used attempt shows two remaining and two used shows one; any other count leaves
            // the label text unchanged.
            if (FundingSource.MicroDepositVerifyAttempts == 2)
                AttemptsCountLabel.Text = "You have 1 attempt remaining.";
            else if (FundingSource.MicroDepositVerifyAttempts == 1)
                AttemptsCountLabel.Text = "You have 2 attempts remaining.";
        }

        /// <summary>
        /// The only handler that enables the button: both amounts must exist and exceed 0.00, so
        /// 0.05 with 0.00 keeps it disabled.
        /// </summary>
        private void MoneyEntryAmount2_EntryCompleted(object sender, EventArgs e)
        {
            if (MoneyEntryAmount1.Amount.HasValue &&
                MoneyEntryAmount2.Amount.HasValue)
            {
                if (MoneyEntryAmount1.Amount.Value > 0.00m)
                {
                    if (MoneyEntryAmount2.Amount.Value > 0.00m)
                        VerifyButton.SetIsEnabled(true);
                    else
                        VerifyButton.SetIsEnabled(false);
                }
                else
                    VerifyButton.SetIsEnabled(false);
            }
            else
                VerifyButton.SetIsEnabled(false);
        }
    }
}
