/*
 * Popup that either sends the co-parent a notification through the money-transfer API or, when one
 * was already sent, shows a wait message. The constructor resolves the service, stores the flag,
 * builds the XAML, then sets the label text and the single button's text and Clicked handler from
 * that flag. Each close path awaits ClosePopup.
 */
using System;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendCoparentNotificationPopup : BaseBCPopupPage
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor rather than passed in.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;

        public bool NotificationAlreadySent { get; set; }

        public bool NotificationSent { get; set; }

        public SendCoparentNotificationPopup(bool notificationAlreadySent = false)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            NotificationAlreadySent = notificationAlreadySent;
            // Must run before SetNotificationStatus, which writes to NotificationLabel and SendBtn
            // created here.
            InitializeComponent();
            ShowPopupLoadingSpinner("", null);
            SetNotificationStatus();
            ClearPopupLoadingSpinner();
        }

        private void SetNotificationStatus()
        {
            try
            {
                // SendBtn gets exactly one Clicked handler: "Okay" closes the popup, otherwise it
                // sends the notification.
                if (NotificationAlreadySent)
                {
                    NotificationLabel.Text = "You’ve already sent a notification. Please wait at least 24 hours after sending a notification before trying again.";
                    SendBtn.Text = "Okay";
                    SendBtn.Clicked += CloseButton_Clicked;
                }
                else
                {
                    NotificationLabel.Text = "When you send your co-parent a notification, we’ll let them know that you’ve set up Accountable Payments and invite them to do the same. You can send a notification once every 24 hours.";
                    SendBtn.Text = "Send notification";
                    SendBtn.Clicked += SendNotification;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SendNotification(object sender, EventArgs e)
        {
            try
            {
                var result = await _moneyTransferApiService.NotifyCoparentNotVerifiedAsync();
                // The toast shows only on success, but the popup closes either way; an exception
                // skips ClosePopup, leaving the popup open after the error goes to Raygun.
                if (result.Success)
                {
                    await ToastBar.ShowAsync("Notification sent!", 3000, false, true, "");
                }
                await ClosePopup();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await ClosePopup();
        }

        /// <summary>
        /// Header close tap closes the popup just as the Okay button does.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
