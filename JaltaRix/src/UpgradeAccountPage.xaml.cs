/*
 * Collects card details and a plan choice, sends them as a subscription request, and tells the
 * user how it went. The constructor fills the plan picker from two fixed entries and selects the
 * first. Each entry's text-changed handler hides its "required" label once text appears and caps
 * its length. The upgrade handler checks that all three fields are filled, then shows a loading
 * dialog and disables the button while it waits for the server. A network, HTTP or payment failure
 * each produce their own alert. On success, AutoLogin closes this modal page and retries login on
 * the owning page.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Net;
using RestSharp;
using PrideTor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpgradeAccountPage : ContentPage
    {
        /// <summary>
        /// Login page that opened this page; AutoLogin calls its LoginAsync after a successful
        /// upgrade.
        /// </summary>
        private LoginPage _owner;
        /// <summary>
        /// The email and password are passed along with each subscription request.
        /// </summary>
        private readonly string _email;
        private readonly string _password;
        private List<BraintreeSubscriptionType> _pickerData = new List<BraintreeSubscriptionType>();

        public UpgradeAccountPage(LoginPage owner, string email, string password)
        {
            InitializeComponent();

            _owner = owner;
            _email = email;
            _password = password;

            // The plan list is filled before it is bound to the picker, so SelectedIndex 0 has an
            // item to point at and the monthly plan starts selected.
            SetupSubscriptionTypes();
            SubscriptionTypePicker.ItemsSource = _pickerData;
            SubscriptionTypePicker.ItemDisplayBinding = new Binding("DisplayText");
            SubscriptionTypePicker.SelectedIndex = 0;
            AccountEmail.Text = email;
        }

        private async void CancelItem_ClickedAsync(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void UpgradeButton_OnClickedAsync(object sender, EventArgs e)
        {
            IProgressDialog dlgLoading = null;
            try
            {
                // If a field is empty, IsCardInfoValid has already shown the matching labels, and
                // no dialog or request is started.
                if (IsCardInfoValid())
                {
                    dlgLoading = UserDialogs.Instance.Loading();
                    UpgradeButton.IsEnabled = false;

                    // PlanID is null when the picker has no BraintreeSubscriptionType selected,
                    // because the as-cast yields null and the ?. operator then skips the property.
                    IRestResponse<BaseApiResult> response = await RestHelper.CreateBraintreeSubscriptionAsync(
                        new CreateSubscriptionParam()
                        {
                            CardNumber = CardNumberEntry.Text,
                            CvvCode = CvvCodeEntry.Text,
                            ExpDate = ExpirationDateEntry.Text,
                            SubscriptionID = BraintreeHelper.GenSubscriptionID(),
                            PlanID = (SubscriptionTypePicker.SelectedItem as BraintreeSubscriptionType)?.PlanID
                        }, _email, _password);

                    // Each failure branch hides the loading dialog and re-enables the button so
                    // the user can correct input and try again.
                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        UpgradeButton.IsEnabled = true;
                        await AlertHelper.DisplayAlertAsync(this, "Network Error",
                            "Server request was interrupted or did not complete. Please try again.", "OK");
                    }
                    else if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        UpgradeButton.IsEnabled = true;
                        await AlertHelper.DisplayAlertAsync(this, "Server Error",
                            "Server was unable to complete the request. Please try again or contact support if the error persists.",
                            "OK");
                    }
                    else
                    {
                        BaseApiResult result = response.Data;

                        if (!result.Success)
                        {
                            dlgLoading?.Hide();
                            UpgradeButton.IsEnabled = true;
                            await AlertHelper.DisplayAlertAsync(this, "Payment Error",
                                "Payment Processor Message: " + result.ErrorMessage, "OK");
                        }
                        else
                        {
                            // On success the button stays disabled, so the upgrade can't be
                            // submitted again while the confirmation is showing.
                            dlgLoading?.Hide();

                            AlertConfig alertConfig = new AlertConfig() {Title = "Upgrade Complete"};
                            alertConfig.Message = "Your account was successfully upgraded to Premium.";
                            // Login is retried only through OnAction, which runs once the user
                            // acts on the success alert.
                            alertConfig.OnAction = AutoLogin;

                            UserDialogs.Instance.Alert(alertConfig);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Handle exception that may have occurred in this function
                RaygunHelper.SendInBackground(exception);

                dlgLoading?.Hide();
                await DisplayAlert("Error", "Unexpected error while upgrading.", "OK");
            }
        }

        private void ExpirationDateEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (ExpirationDateEntry.Text.Length > 0)
            {
                ExpirationDateRequiredLabel.IsVisible = false;
            }

            // For example, typing "123" gives "12/3". Setting Text raises this handler again, but
            // the new text contains "/", so no second slash is inserted.
            if (ExpirationDateEntry.Text.Length > 2 && !ExpirationDateEntry.Text.Contains("/"))
            {
                // When they type "MM", convert to "MM/"
                ExpirationDateEntry.Text = ExpirationDateEntry.Text.Insert(2, "/");
            }

            // A sixth character reverts the field to its previous text, keeping at most "MM/YY",
            // for example "12/34".
            if (ExpirationDateEntry.Text.Length > 5)
            {
                ExpirationDateEntry.Text = e.OldTextValue;
            }
        }

        private void CardNumberEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (CardNumberEntry.Text.Length > 0)
            {
                CardNumberRequiredLabel.IsVisible = false;
            }

            // Caps the card number at 19 characters by restoring the previous text.
            if (CardNumberEntry.Text.Length > 19)
            {
                CardNumberEntry.Text = e.OldTextValue;
            }
        }

        private void CvvCodeEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (CvvCodeEntry.Text.Length > 0)
            {
                CvvCodeRequiredLabel.IsVisible = false;
            }

            // Caps the CVV at 4 characters the same way.
            if (CvvCodeEntry.Text.Length > 4)
            {
                CvvCodeEntry.Text = e.OldTextValue;
            }
        }

        private bool IsCardInfoValid()
        {
            // All three checks run, with no early return, so every empty field shows its
            // "required" label at once rather than one at a time.
            bool isValid = true;

            if (string.IsNullOrEmpty(CardNumberEntry.Text))
            {
                isValid = false;
                CardNumberRequiredLabel.IsVisible = true;
            }

            if (string.IsNullOrEmpty(ExpirationDateEntry.Text))
            {
                isValid = false;
                ExpirationDateRequiredLabel.IsVisible = true;
            }

            if (string.IsNullOrEmpty(CvvCodeEntry.Text))
            {
                isValid = false;
                CvvCodeRequiredLabel.IsVisible = true;
            }

            return isValid;
        }

        /// <summary>
        /// Each call appends both plans again, so the constructor's single call yields exactly two
        /// picker items.
        /// </summary>
        public void SetupSubscriptionTypes()
        {
            var subscriptionMonthly = new BraintreeSubscriptionType()
            {
                DisplayText = "5.99$/Month",
                PlanID = "TP-Premium-Android"
            };

            var subscriptionYearly = new BraintreeSubscriptionType()
            {
                DisplayText = "59.99$/Year",
                PlanID = "TP-Premium-Year-Android"
            };

            _pickerData.Add(subscriptionMonthly);
            _pickerData.Add(subscriptionYearly);
        }

        /// <summary>
        /// The modal is popped first so that LoginAsync runs with the login page back on top.
        /// </summary>
        public async void AutoLogin()
        {
            await Navigation.PopModalAsync();
            await _owner.LoginAsync();
        }
    }
}
