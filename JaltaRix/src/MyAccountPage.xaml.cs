/*
 * Shows the signed-in user's account details and premium membership status, and lets them edit
 * name and phone, toggle new-message emails, open a password change page and cancel a
 * subscription. Each time the page appears, it checks connectivity, then loads the membership
 * status and then the account record through RestHelper. The record is cached in
 * _LoadedAccountInfo, which DrawAccountInfo copies into the cells and which each save replaces
 * only after the server answers OK. Every REST response is checked in the same order: 403 first,
 * then transport completion, then any other non-OK status.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Acr.UserDialogs;
using RestSharp;
using JaltaRix.Interfaces;
using PrideTor;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using Xamarin.Forms.PlatformConfiguration;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : ContentPage
    {
        /// <summary>
        /// Last account record the server returned or accepted. It is null until
        /// FetchMyAccountInformationAsync succeeds, and DrawAccountInfo, the save handler and the
        /// email toggle all dereference it.
        /// </summary>
        private TPAccountInfo _LoadedAccountInfo;
        /// <summary>
        /// Set only when the status fetch finds an active type 1 subscription, and sent by
        /// StatusButton_OnClickedAsync to cancel it. Otherwise it stays null or keeps a value from
        /// an earlier fetch.
        /// </summary>
        private string _SubscriptionID;

        /// <summary>
        /// Read only to decide which way EditInformationButton_OnClicked toggles. The save handler
        /// resets it to false.
        /// </summary>
        private bool _editing { get; set; }

        public MyAccountPage()
        {
            try
            {
                InitializeComponent();

                // Keeps the page content inside the iOS safe area, away from the notch and status
                // bar.
                this.On<iOS>().SetUseSafeArea(true);
            }
            catch (Exception ex)
            {
                // A failure here is reported in the background and the page is still returned,
                // possibly without its controls built.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs on every appearance, so the data is reloaded each time the page is shown. The two
        /// fetches are awaited one after the other, so their loading dialogs never overlap.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (DependencyService.Get<IConnectivity>().HasInternetAccess())
            {
                await FetchMyAccountStatusAsync();
                // Runs even if the status fetch has just prompted a sign-out on a 403, so the info
                // fetch can raise a second prompt.
                await FetchMyAccountInformationAsync();
            }
            else
            {
                //Display the no internet connection message:
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection",
                    "Please connect to the internet and try again.", "OK");
            }
        }
        
        /// <summary>
        /// Toggles edit mode. Both directions redraw from _LoadedAccountInfo, so cancelling throws
        /// away any text typed since the last successful load or save.
        /// </summary>
        private void EditInformationButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (!_editing)
                {
                    //Activate the cells:
                    _editing = true;

                    //Change the button:
                    EditInformationButton.Text = "Cancel";
                    EditInformationButton.TextColor = Color.Gray;
                }
                else
                {
                    //Deactivate the cells:
                    _editing = false;

                    //Change the button:
                    EditInformationButton.Text = "Edit Information";
                    EditInformationButton.TextColor = Color.FromHex("05D69C");
                }

                // On cancel, this overwrites the entries with the cached values. On entering edit
                // mode, it reshows the same values.
                DrawAccountInfo();

                //Update the bindable context:
                BindingContext = null;
                // Clearing the context first forces bindings to re-evaluate, because assigning the
                // same object again would raise no change.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Builds a full record from the edited cells and sends it. Email, the notification flag
        /// and the time zone come from the cache, and the user ID comes from AppSettings. Names are
        /// trimmed but the phone is sent exactly as typed.
        /// </summary>
        private async void SaveInformationButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {

                //Create the account settings update result:
                TPAccountInfo accountInfo = new TPAccountInfo
                {
                    Email = _LoadedAccountInfo.Email,
                    FirstName = FirstNameCell.EntryControl.Text.Trim(),
                    LastName = LastNameCell.EntryControl.Text.Trim(),
                    ContactPhone = PhoneNumberCell.EntryControl.Text,
                    SendNewMessageEmails = _LoadedAccountInfo.SendNewMessageEmails,
                    UserID = AppSettings.UserID,
                    UserTimeZoneID = _LoadedAccountInfo.UserTimeZoneID
                };

                //DO the API call to save the information:
                IProgressDialog loadingDialog =
                    UserDialogs.Instance.Loading("", null, null, true);
                // Each early-return branch below hides the loading dialog itself before showing
                // its alert, so the spinner does not sit behind the message.
                IRestResponse<UpdateAccountSettingsResult> response =
                    await RestHelper.SetMyAccountInformationAsync(AppSettings.AuthToken, accountInfo);

                // A 403 still arrives as a completed response, so it is tested first to give the
                // session message rather than the generic server error.
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    loadingDialog.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "Authorization Failed",
                        "Your session may have expired. You may need to logout and sign back in.",
                        "OK");
                    return;
                }

                // A status other than Completed means no usable HTTP response arrived, such as a
                // timeout or a dropped network.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    loadingDialog.Hide();
                    await AlertHelper.DisplayConnectionErrorAlert(this);
                    return;
                }

                // Catches the remaining failures, such as 400 or 500, after 403 and transport
                // errors have already been handled.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    loadingDialog.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error",
                        "Unable to update your account information. Please try again.",
                        "OK");
                    return;
                }

                //Change the button:
                EditInformationButton.Text = "Edit Information";

                //Deactivate the cells:
                _editing = false;

                //Update the bindable context:
                BindingContext = null;
                BindingContext = this;

                // The new record becomes the cache only after an OK reply. The redraw then shows
                // the trimmed names that were actually sent.
                _LoadedAccountInfo = accountInfo;
                DrawAccountInfo();

                loadingDialog.Hide();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        private async void ChangePasswordButton_OnClicked(object sender, EventArgs e)
        {
            if (DependencyService.Get<IConnectivity>().HasInternetAccess())
            {
                // While any modal is already on the stack, the tap does nothing. If ModalStack is
                // null, the lifted comparison is false and the page is pushed.
                if (Navigation.ModalStack?.Count >= 1) return;

                await Navigation.PushModalAsync(NavigationPageHelper.Create(new ChangePasswordPage()));
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection",
                    "Please connect to the internet and try again.",
                    "OK");
            }
        }

        /// <summary>
        /// Sends the whole cached record with only SendNewMessageEmails taken from the switch.
        /// Names and phone come from the cache, so unsaved edits in the cells are not included.
        /// </summary>
        private async void EmailNotificationsCell_OnChangedAsync(object sender, ToggledEventArgs e)
        {
            // Declared outside the try block so the finally block can hide it. On the early-return
            // paths, Hide therefore runs twice.
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {

                    //Create the account settings update result:
                    dlgLoading = UserDialogs.Instance.Loading("");
                    TPAccountInfo accountInfo = new TPAccountInfo
                    {
                        Email = _LoadedAccountInfo.Email,
                        FirstName = _LoadedAccountInfo.FirstName.Trim(),
                        LastName = _LoadedAccountInfo.LastName.Trim(),
                        ContactPhone = _LoadedAccountInfo.ContactPhone,
                        SendNewMessageEmails = EmailNotificationsCell.On,
                        UserID = _LoadedAccountInfo.UserID,
                        UserTimeZoneID = _LoadedAccountInfo.UserTimeZoneID
                    };

                    //DO the API call to save the information:
                    IRestResponse<UpdateAccountSettingsResult> response =
                        await RestHelper.SetMyAccountInformationAsync(AppSettings.AuthToken, accountInfo);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Authorization Failed",
                            "Your session may have expired. You may need to logout and sign back in.",
                            "OK");
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        // Resets the switch to the cached, still-unchanged value. DrawAccountInfo
                        // detaches this handler while doing so, so the reset does not send another
                        // request.
                        DrawAccountInfo();
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error",
                            "Unable to update your account information. Please try again.",
                            "OK");
                        DrawAccountInfo();
                        return;
                    }

                    // Only the notification flag differs from the previous cache, so no redraw is
                    // needed.
                    _LoadedAccountInfo = accountInfo;

                    dlgLoading?.Hide();
                    return;
                }

                //Display the no internet connection message:
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection",
                    "Please connect to the internet and try again.", "OK");
                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Runs on every exit, including exceptions, so the spinner is always dismissed.
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Asks for confirmation, then cancels the subscription identified by _SubscriptionID.
        /// Nothing is sent if the user answers No.
        /// </summary>
        private async void StatusButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {

                    bool result = await UserDialogs.Instance.ConfirmAsync(
                        "Are you sure you want to cancel your DraneVel Premium Membership?",
                        "Cancel Premium Membership", "Yes", "No");

                    if (result)
                    {
                        IProgressDialog loadingDialog =
                            UserDialogs.Instance.Loading("", null, null, true);
                        IRestResponse<BaseApiResult> subscriptionResponse =
                            await RestHelper.CancelSubscriptionAsync(AppSettings.AuthToken, _SubscriptionID);

                        if (subscriptionResponse.StatusCode == HttpStatusCode.Forbidden)
                        {
                            loadingDialog.Hide();
                            await AlertHelper.DisplayAlertAsync(this, "Authorization Failed",
                                "Your session may have expired. You may need to logout and sign back in.",
                                "OK");
                            return;
                        }

                        if (subscriptionResponse.ResponseStatus != ResponseStatus.Completed)
                        {
                            loadingDialog.Hide();
                            await AlertHelper.DisplayConnectionErrorAlert(this);
                            return;
                        }

                        if (subscriptionResponse.StatusCode != HttpStatusCode.OK)
                        {
                            loadingDialog.Hide();
                            await AlertHelper.DisplayAlertAsync(this, "Server Error",
                                "Unable to cancel your subscription. Please try again.",
                                "OK");
                            return;
                        }

                        loadingDialog.Hide();
                        // The status fetch redraws the status cells. For a subscription whose
                        // status is no longer 1, that shows the cancelled state and disables this
                        // button.
                        await FetchMyAccountStatusAsync();
                    }
                }
                else
                {
                    //Display the no internet connection message:
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection",
                        "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Copies the cached record into the cells and expects _LoadedAccountInfo to be non-null.
        /// When called from OnClicked handlers, its exceptions land in their catch blocks.
        /// </summary>
        public void DrawAccountInfo()
        {
            FirstNameCell.EntryText = _LoadedAccountInfo.FirstName;
            LastNameCell.EntryText = _LoadedAccountInfo.LastName;
            PhoneNumberCell.EntryText = _LoadedAccountInfo.ContactPhone;
            EmailCell.EntryText = _LoadedAccountInfo.Email;
            // The switch is only written when it differs from the cache, so a normal redraw leaves
            // the handler untouched.
            if (EmailNotificationsCell.On != _LoadedAccountInfo.SendNewMessageEmails)
            {
                // Setting On raises OnChanged, which would send a save. The handler is unhooked
                // for the assignment and rehooked right after. For example, if the cache says
                // false and the switch shows true after a failed save, the switch is set back to
                // false and no request is sent.
                EmailNotificationsCell.OnChanged -= EmailNotificationsCell_OnChangedAsync;
                EmailNotificationsCell.On = _LoadedAccountInfo.SendNewMessageEmails;
                EmailNotificationsCell.OnChanged += EmailNotificationsCell_OnChangedAsync;
            }
        }

        /// <summary>
        /// Loads the membership state and configures the status, trial, paid-through and button
        /// controls according to SubscriptionType. Any account that is not premium gets the
        /// sign-out prompt.
        /// </summary>
        public async Task FetchMyAccountStatusAsync()
        {
            IProgressDialog loadingDialog = null;

            try
            {
                loadingDialog = UserDialogs.Instance.Loading("");
                IRestResponse<AccountStatusResult> response =
                    await RestHelper.GetMyAccountStatusAsync(AppSettings.AuthToken);

                // On this fetch a 403 leads straight to the sign-out prompt rather than an alert.
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    loadingDialog.Hide();
                    AppCommonHelper.SignOutPrompt();
                    return;
                }

                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    loadingDialog.Hide();
                    await AlertHelper.DisplayConnectionErrorAlert(this);
                    return;
                }

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    loadingDialog.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error",
                        "Unable to fetch your account information. Please try again.",
                        "OK");
                    return;
                }

                loadingDialog.Hide();
                
                // The page depends on IsPremium, SubscriptionType and the matching subscription
                // object in this result.
                AccountStatusResult accountStatusResult = response.Data;

                if (accountStatusResult.IsPremium)
                {
                    // In type 1, Status 1 is treated as active; any other status takes the
                    // cancelled branch below.
                    if (accountStatusResult.SubscriptionType == 1)
                    {
                        //Check if it is active:
                        if (accountStatusResult.Subscription.Status == 1)
                        {
                            //MAKE SURE TO SAVE AND SET TO UPDATE:
                            _SubscriptionID = accountStatusResult.Subscription.SubscriptionID;
                            StatusButton.IsEnabled = true;
                            StatusButton.Text = "Cancel Premium Account";
                            StatusButton.TextColor = Color.Red;
                            if (accountStatusResult.Subscription.TrialEndDate != null)
                            {
                                // The date is cast from a nullable and shown as MM/dd/yyyy. The
                                // information label is only set when a trial date exists.
                                TrialEndDateCell.EntryText =
                                    ((DateTime) accountStatusResult.Subscription.TrialEndDate).ToString("MM/dd/yyyy");
                                StatusInformationLabel.Text =
                                    "Your free trial will end on the Trial End Date above. At that point you will be charged for premium membership.";
                            }
                            else
                            {
                                TrialEndDateCell.EntryText = "N/A";
                            }
                            if (accountStatusResult.Subscription.PaidThroughDate != null)
                            {
                                PaidThroughCell.EntryText =
                                    ((DateTime) accountStatusResult.Subscription.PaidThroughDate).ToString(
                                        "MM/dd/yyyy");
                            }
                            else
                            {
                                PaidThroughCell.EntryText = "N/A";
                            }
                            // Four plan IDs map to a monthly or yearly label. Any other PlanID
                            // leaves StatusCell showing whatever it held before.
                            if (accountStatusResult.Subscription.PlanID == "TP-Premium" ||
                                     accountStatusResult.Subscription.PlanID == "TP-Premium-Android")
                            {
                                StatusCell.EntryText = "Premium (Monthly)";
                            }
                            else if (accountStatusResult.Subscription.PlanID == "TP-Premium-Year" ||
                                     accountStatusResult.Subscription.PlanID == "TP-Premium-Year-Android")
                            {
                                StatusCell.EntryText = "Premium (Yearly)";
                            }
                        }
                        else
                        {
                            // For the end date, PaidThroughDate is preferred and the trial end is
                            // used as a fallback. If both are null, the cell keeps its earlier
                            // label and text.
                            StatusCell.EntryText = "Premium (Cancelled)";
                            if (accountStatusResult.Subscription.PaidThroughDate != null)
                            {
                                PaidThroughCell.LabelText = "Premium End Date";
                                PaidThroughCell.EntryText =
                                    ((DateTime) accountStatusResult.Subscription.PaidThroughDate).ToString(
                                        "MM/dd/yyyy");
                            }
                            else if (accountStatusResult.Subscription.TrialEndDate != null)
                            {
                                //Show the premium end date as the trial end date:
                                PaidThroughCell.LabelText = "Premium End Date";
                                PaidThroughCell.EntryText =
                                    ((DateTime) accountStatusResult.Subscription.TrialEndDate).ToString("MM/dd/yyyy");
                            }
                            StatusInformationLabel.Text =
                                "Your account will automatically revert back to a standard account on the date above. At that point you can re-upgrade and set up automatic payments.";
                            // Disabled because this subscription is not in the active status the
                            // cancel flow is offered for.
                            StatusButton.IsEnabled = false;
                        }
                    }
                    //Itunes subscription (renewing and non):
                    else if (accountStatusResult.SubscriptionType == 2)
                    {
                        StatusCell.EntryText = "Premium iTunes";
                        StatusInformationLabel.Text =
                            "To manage your subscription through apple, log in to your apple account.";
                        // Uses the value's default ToString, not the MM/dd/yyyy format used in the
                        // type 1 branch, so the output follows the current culture.
                        PaidThroughCell.EntryText = accountStatusResult.SubscriptionApple.PaidThroughDate.ToString();
                        StatusButton.Text = "";
                        StatusButton.IsEnabled = false;
                        // Detaching the handler as well as disabling the button means it stays
                        // inert for this page instance, because nothing shown reattaches it.
                        // Removing a handler that is not attached is a no-op.
                        StatusButton.Clicked -= this.StatusButton_OnClickedAsync;
                    }
                    else if (accountStatusResult.SubscriptionType == 3)
                    {
                        StatusCell.EntryText = "Premium iTunes (Auto Renew)";
                        StatusInformationLabel.Text =
                            "To manage your subscription through apple, log in to your apple account.";
                        StatusButton.IsEnabled = false;
                        StatusButton.Text = "";
                        StatusButton.Clicked -= this.StatusButton_OnClickedAsync;
                        // For type 3, the date shown comes from ExpiresDate of the renewing
                        // record, not from a paid-through field. Any SubscriptionType other than
                        // 1, 2 or 3 changes no controls.
                        PaidThroughCell.EntryText =
                            accountStatusResult.SubscriptionAppleRenewing.ExpiresDate.ToString();
                    }
                }
                else
                {
                    //They are not premium, they should not be here. Log them out.
                    AppCommonHelper.SignOutPrompt();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Hides the dialog on every exit, including after the early returns that already
                // hid it.
                loadingDialog?.Hide();
            }
        }

        /// <summary>
        /// Fetches the account record, caches it and draws it. A 403 prompts sign-out, and other
        /// failures show an alert and leave the cache as it was.
        /// </summary>
        public async Task FetchMyAccountInformationAsync()
        {
            try
            {
                IProgressDialog loadingDialog = UserDialogs.Instance.Loading("");
                IRestResponse<TPAccountInfo> response =
                    await RestHelper.GetMyAccountInformationAsync(AppSettings.AuthToken);

                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    loadingDialog?.Hide();
                    // Because the cache is left untouched here, a first-time failure leaves
                    // _LoadedAccountInfo null for the handlers that use it.
                    AppCommonHelper.SignOutPrompt();
                    return;
                }

                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    loadingDialog?.Hide();
                    await AlertHelper.DisplayConnectionErrorAlert(this);
                    return;
                }

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    loadingDialog?.Hide();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error",
                        "Unable to fetch your account information. Please try again.",
                        "OK");
                    return;
                }

                loadingDialog?.Hide();

                // The deserialized body replaces the cache, and later saves and toggles start from
                // this record.
                _LoadedAccountInfo = response.Data;
                DrawAccountInfo();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }            
        }
    }
}   
