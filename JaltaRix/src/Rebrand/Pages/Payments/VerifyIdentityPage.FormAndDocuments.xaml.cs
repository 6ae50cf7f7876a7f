/*
 * Runs the identity verification form and the document upload section of a payments page. Each
 * field's change handler clears that field's invalid look and re-runs PerformVerification, and the
 * result enables or disables VerifyButton and RetryVerifyButton together. ViewModel.IsRetryState
 * decides which SSN field is checked (last four or full) and whether the terms checkbox counts.
 * Document handling loads the latest customer document into ViewModel.Document, shows failure
 * reasons or a pending layout from it, and uploads pending attachments one by one with the type
 * chosen in IDPicker. Phone text is reformatted as the user types by a libphonenumber formatter,
 * which is rebuilt whenever the country code changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhoneNumbers;
using JaltaRix.Models.Calling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using JaltaRix.Models.Attachments;
using System.IO;
using Xamarin.Essentials;
using JaltaRix.Rebrand.Pages.IntroPopups;
using System.IO.Compression;
using Rg.Plugins.Popup.Extensions;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Toggles;
using ALRITRA.Core.DTOs;
using JaltaRix.Rebrand.Pages.Payments.PathDetermination;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class VerifyIdentityPage : BasePage<ViewModels.Features.Payments.VerifyIdentityPageViewModel>
    {
        /// <summary>
        /// Returns true only when every required field passes. The checks do not stop at the first
        /// failure, so with verifyButtonCheck true every missing field is marked invalid in one
        /// pass. The change handlers call it with false, so they update the buttons without marking
        /// any field. The phone number field is not part of this check.
        /// </summary>
        bool PerformVerification(bool verifyButtonCheck = false)
        {
            bool formCheck = true;

            if (String.IsNullOrEmpty(FirstNameEntry.Text))
            {
                formCheck = false;
                if (verifyButtonCheck)
                    FirstNameEntry.SetInvalidState();
            }

            if (String.IsNullOrEmpty(LastNameEntry.Text))
            {
                formCheck = false;
                if (verifyButtonCheck)
                    LastNameEntry.SetInvalidState();
            }

            // On a first attempt only the short SSN field is checked, and it needs at least 4
            // characters. In the retry state the full SSN field needs at least 9 characters. That
            // count is taken on the raw text, including any dashes the full-SSN handler inserts,
            // so "123-45-67" already has 9.
            if (ViewModel.IsRetryState == false)
            {
                if (String.IsNullOrEmpty(SSN.HiddenEntryText) || SSN.HiddenEntryText.Length < 4)
                {
                    formCheck = false;
                    if (verifyButtonCheck)
                        SSN.SetInvalidState("");
                }
            }
            else
            {
                if (String.IsNullOrEmpty(FullSSN.HiddenEntryText) || FullSSN.HiddenEntryText.Length < 9)
                {
                    formCheck = false;
                    if (verifyButtonCheck)
                        FullSSN.SetInvalidState("");
                }
            }

            if (String.IsNullOrEmpty(AddressEntry.Text))
            {
                formCheck = false;
                if (verifyButtonCheck)
                    AddressEntry.SetInvalidState();
            }

            if (String.IsNullOrEmpty(CityEntry.Text))
            {
                formCheck = false;
                if (verifyButtonCheck)
                    CityEntry.SetInvalidState();
            }

            if (String.IsNullOrEmpty(ZipCodeEntry.Text))
            {
                formCheck = false;
                if (verifyButtonCheck)
                    ZipCodeEntry.SetInvalidState();
            }

            // Only a placeholder that equals string.Empty counts as no state picked, so a null
            // value passes this comparison. The border colour set here is reset by
            // StatePicker_FrameTapped.
            if (StatePicker.PickedStatePlaceholder == string.Empty)
            {
                formCheck = false;
                if (verifyButtonCheck)
                    StatePicker.BorderColor = Color.FromHex("#d90000");
            }

            // The terms checkbox is required only outside the retry state. It is never marked
            // invalid; an unchecked box only keeps the buttons disabled.
            if (ViewModel.IsRetryState == false)
            {
                if (TermsOfServiceCheckBox.IsChecked != true)
                    formCheck = false;
            }

            return formCheck;
        }

        /// <summary>
        /// Adds and removes dashes in the full SSN as the user types, then refreshes both buttons.
        /// Going from length 2 to 3 turns "123" into "123-", and reaching 6 gives "123-45-".
        /// Deleting from "123-4" (5) to "123-" (4) trims to "123", and deleting from "123-45-6" to
        /// "123-45-" trims to "123-45", so the user never has to delete a dash by hand.
        /// </summary>
        void FullSocialFormFieldEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                FullSSN.SetValidState();

                // If the old or new value is empty, the method returns before the button update.
                // The first typed character and clearing the field therefore leave both buttons as
                // they were.
                if (string.IsNullOrEmpty(e.NewTextValue) || string.IsNullOrEmpty(e.OldTextValue))
                    return;

                // A dash is added only when the length crosses into 3 or 6, so pasted text that
                // jumps past those lengths gets no dashes.
                if (e.OldTextValue.Length < 3 && e.NewTextValue.Length == 3)
                    FullSSN.HiddenEntryText = FullSSN.HiddenEntryText + "-";

                if (e.OldTextValue.Length < 6 && e.NewTextValue.Length == 6)
                    FullSSN.HiddenEntryText = FullSSN.HiddenEntryText + "-";

                if (e.OldTextValue.Length > 4 && e.NewTextValue.Length == 4)
                    FullSSN.HiddenEntryText = e.NewTextValue.Remove(3);

                if (e.OldTextValue.Length > 7 && e.NewTextValue.Length == 7)
                    FullSSN.HiddenEntryText = e.NewTextValue.Remove(6);

                if (PerformVerification())
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is reported in the background and swallowed, so a failing pass
                // leaves the buttons in their previous state.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Builds the customer document layout and, when ViewModel.Document is already set, adjusts
        /// it to that document's status; with no document only the base layout is built.
        /// ViewModel.Document is filled by GetLatestCustomerDocumentAsync, so that call has to
        /// finish first for the status view to appear.
        /// </summary>
        private void SetDocumentUploadView()
        {
            try
            {
                // Starting our setup for the customer document layout.
                SetupCustomerDocumentLayout();

                if (ViewModel.Document != null)
                {
                    SetupDocumentViewBasedOnStatus(ViewModel.Document);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetupDocumentViewBasedOnStatus(GetMoneyTransferCustomerDocumentResponse document)
        {
            // The visibility changes are posted to the main thread, so the UI updates happen there
            // whatever thread calls this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                //If there is a failure reason we show the reasons of the failure on the page so the user can replace their document or something.
                if (document.FailureReason != null)
                {
                    FailureReasonWarningLabel.IsVisible = true;

                    FailureReasonsSpan.Text = document.AllFailureReasons;

                    return;
                }
                else
                {
                    // Hides a warning left from an earlier document when this one has no failure
                    // reason.
                    FailureReasonWarningLabel.IsVisible = false;
                }

                //If the document is pending review we show the pending layout instead of the document form.
                if (document.Status == MoneyTransferDocumentStatus.Pending)
                {
                    PendingLayout.IsVisible = true;
                    DocumentVerificationLayout.IsVisible = false;
                }
            });
        }

        /// <summary>
        /// Returns true only when the API call succeeded and returned a document, which is then
        /// stored in ViewModel.Document. An unsuccessful result, a null value or an exception all
        /// give false and leave the previous ViewModel.Document in place.
        /// </summary>
        private async Task<bool> GetLatestCustomerDocumentAsync()
        {
            try
            {
                var result = await _moneyTransferApiService.GetLatestCustomerDocumentAsync();

                if (result.Success)
                {

                    if (result.Value == null)
                        return false;

                    ViewModel.Document = result.Value;

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return false;
            }
        }

        /// <summary>
        /// Uploads each pending attachment with the ID type from IDPicker, then clears the
        /// attachment list and refreshes the view model data. If no ID type is picked, nothing is
        /// uploaded but the list is still cleared. A null upload result returns before the clear,
        /// so those attachments stay pending for another try; a non-null result that carries an
        /// error does not stop the loop.
        /// </summary>
        async void UploadDocument_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The spinner is cleared on every exit: the early return, the normal end and the
                // catch.
                ShowPopupLoadingSpinner("");

                if (!string.IsNullOrEmpty(IDPicker.PickedOption))
                {
                    foreach (var attachment in _attachmentService.PendingUploadAttachments)
                    {
                        //We map the chosen ID type to the corresponding text for the API
                        string documentType = GetDocumentType();

                        var uploadResult = await DoFileUpload(documentType, attachment);

                        if (uploadResult == null)
                        {
                            ClearPopupLoadingSpinner();
                            return;
                        }
                    }
                }

                _attachmentService.Clear();

                UpdateViewModelData();

                ClearPopupLoadingSpinner();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Maps the picker label to the type string sent to the upload API: "Passport" becomes
        /// "passport", "License" becomes "license" and "ID Card" becomes "idCard". Any other label
        /// gives an empty string, which UploadDocument_ClickedAsync still passes on to the upload.
        /// </summary>
        string GetDocumentType()
        {
            try
            {
                string documentType = string.Empty;

                switch (IDPicker.PickedOption)
                {
                    case "Passport":
                        documentType = "passport";
                        break;
                    case "License":
                        documentType = "license";
                        break;
                    case "ID Card":
                        documentType = "idCard";
                        break;
                    default:
                        documentType = string.Empty;
                        break;
                }

                return documentType;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return string.Empty;
            }
        }

        /// <summary>
        /// Copies the whole attachment into a byte array and sends it with the document type and
        /// the attachment name. The source stream is rewound first, so an attachment that was read
        /// before is sent from its start; this needs a seekable stream. Any exception is reported
        /// and turned into a null result, and a null result makes the caller stop uploading.
        /// </summary>
        private async Task<UploadDocumentResult> DoFileUpload(string documentType, PhoneAttachment attachment)
        {
            try
            {
                var stream = attachment.GetStream();
                stream.Position = 0;

                UploadDocumentResult result = null;
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    memoryStream.Position = 0;

                    byte[] bytes = memoryStream.ToArray();

                    result = await _moneyTransferApiService.UploadDocumentAsync(documentType, attachment.Name, bytes);
                }

                // Only the too-large error shows an alert; other error codes reach the caller with
                // no message. If result is null, this line throws and the catch returns null.
                if (result.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.UploadDocumentError.DocumentTooLargeContentLengthTooLarge)
                {
                    var alertMessage = result.ErrorMessage;

                    ShowErrorAlert("Error Uploading", alertMessage);
                }

                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return null;
            }
        }


        /// <summary>
        /// Opens the country code selector with the current country preselected. The choice is
        /// applied in CountryCodePopup_Disappearing when the popup closes, and a handler is
        /// attached to each new popup instance.
        /// </summary>
        async void PhoneNumberView_PrefixTapped()
        {
            try
            {
                var page = new Communication.Calling.CallingSetup.CountryCodeSelectorPopup(_countryCodes);

                page.SelectedCountryCode = ViewModel.SelectedCountryCode;

                page.Disappearing += CountryCodePopup_Disappearing;

                await ShowPopupPageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void CountryCodePopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                Communication.Calling.CallingSetup.CountryCodeSelectorPopup page = sender as Communication.Calling.CallingSetup.CountryCodeSelectorPopup;

                // A cancelled popup keeps the previous country code.
                if (page.IsCancelled)
                    return;

                SetSelectedCountryCode(page.SelectedCountryCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Stores the country, shows its dialing code as the phone prefix and builds a new
        /// as-you-type formatter for its region, so later phone text is formatted for that country.
        /// Digits already in the field are not reformatted until the next text change.
        /// </summary>
        void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                ViewModel.SelectedCountryCode = selectedCountryCode;
                PhoneNumberView.AssignPrefix(ViewModel.SelectedCountryCode.Code);

                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(ViewModel.SelectedCountryCode.RegionCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Tapping the picker resets the border colour that PerformVerification sets when no state
        /// is picked.
        /// </summary>
        void StatePicker_FrameTapped()
        {
            try
            {
                StatePicker.BorderColor = Color.FromHex("#979797");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void StatePicker_ItemSelected()
        {
            try
            {
                // One PerformVerification call sets both buttons to the same value.
                VerifyButton.IsEnabled = RetryVerifyButton.IsEnabled = PerformVerification();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ZipCodeEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // The zip field resets its border colour directly, while the other fields call
                // SetValidState.
                ZipCodeEntry.BorderColor = Color.FromHex("#979797");

                if (PerformVerification() == true)
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void CityEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // The invalid look is cleared as soon as the field is edited. The whole form is
                // then checked again, because any field may be the last one still missing.
                CityEntry.SetValidState();

                if (PerformVerification() == true)
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void AddressEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                AddressEntry.SetValidState();

                if (PerformVerification())
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void SSN_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // Only the short SSN field is reset here; in the retry state the full SSN field is
                // handled by FullSocialFormFieldEntry_TextChanged.
                SSN.SetValidState();

                if (PerformVerification() == true)
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void LastNameEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                LastNameEntry.SetValidState();

                if (PerformVerification() == true)
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void FirstNameEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                FirstNameEntry.SetValidState();

                if (PerformVerification() == true)
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void TermsOfService_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the account terms in the system browser. A failure to open is reported and
                // otherwise ignored.
                await Browser.OpenAsync("https://www.dwolla.com/legal/dwolla-account-terms-of-service/");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void PrivacyPolicy_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the privacy policy the same way, and failures are handled the same way.
                await Browser.OpenAsync("https://www.dwolla.com/legal/privacy/");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Rebuilds the phone format from scratch on each change. The formatter is cleared, every
        /// digit of the new text is fed in, and the string from the last digit is the fully
        /// formatted number. Non-digit characters, including separators from an earlier pass, are
        /// dropped first. Text with no digits leaves the field empty, and a null value throws and
        /// is reported.
        /// </summary>
        void PhoneNumberEntry_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // Text that did not change needs no reformatting and no button update.
                if (String.Equals( e.OldTextValue, e.NewTextValue))
                    return;

                string formattedPhoneNumber = String.Empty;

                //Clearing the formatter.
                _phoneNumberFormatter.Clear();

                //Going through each character, we want the string without the dashes that have been added.
                foreach (char c in e.NewTextValue.Where(char.IsDigit))
                {
                    //Using the formatter to add dashes back.
                    formattedPhoneNumber = _phoneNumberFormatter.InputDigit(c);
                }

                PhoneNumberView.Text = formattedPhoneNumber;

                if (PerformVerification())
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The lambda reads ViewModel.SelectedCountryCode when it runs, not when it is queued.
        /// </summary>
        void SetupTextEntries()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                //Setting up phone number prefix.
                PhoneNumberView.AssignPrefix(ViewModel.SelectedCountryCode.Code);
            });
        }

        /// <summary>
        /// Binds the country code picker to _countryCodes, selects the first entry and builds the
        /// formatter for it. _phoneNumberUtil is created here, so SetSelectedCountryCode and phone
        /// text changes depend on this method having run. If _countryCodes is empty, the indexing
        /// throws and is reported, and the formatter stays unset.
        /// </summary>
        void SetupPhoneNumberField()
        {
            try
            {
                SetupTextEntries();

                _phoneNumberUtil = PhoneNumberUtil.GetInstance();

                CountryCodePicker.ItemsSource = _countryCodes;
                CountryCodePicker.ItemDisplayBinding = new Binding("CountryDisplayText");

                CountryCodePicker.SelectedIndexChanged += CountryCodePicker_SelectedIndexChanged;

                //Default just set when the view first appears
                ViewModel.SelectedCountryCode = _countryCodes[0];

                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(ViewModel.SelectedCountryCode.RegionCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Applies the picked country and checks the form again. SelectedIndex is -1 when no item
        /// is selected; then the country is left as it was, but the buttons are still refreshed.
        /// </summary>
        void CountryCodePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = (Picker)sender;
                int selectedIndex = picker.SelectedIndex;

                if (selectedIndex != -1)
                {
                    SetSelectedCountryCode((CountryCode)picker.ItemsSource[selectedIndex]);
                }

                if (PerformVerification())
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens the payments debug popup; its Disappearing handler has an empty body.
        /// </summary>
        private async void FormDebugMenu(object sender, EventArgs e)
        {
            try
            {
                PaymentsDebugPage popup = new PaymentsDebugPage();

                popup.Disappearing += FormDebugMenu_Disappearing;

                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void FormDebugMenu_Disappearing(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With updateScreen false, fills the form with fixed values. With true, puts the page into
        /// the retry state and builds the retry layout. Setting IsRetryState makes
        /// PerformVerification require the full SSN and stop requiring the terms checkbox.
        /// </summary>
        void PopulateRetryStateInfo(bool updateScreen = false)
        {
            try
            {
                if (updateScreen == false)
                {
                    FirstNameEntry.Text = "retry";
                    PhoneNumberView.Text = "5555550100";

                    //Don't have CustomerDetails entity model to get the last 4 of their social.
                    if (ViewModel.IsRetryState)
                        SSN.HiddenEntryText = "0000";

                    AddressEntry.Text = "100 Sample St";
                    CityEntry.Text = "Springfield";
                    StatePicker.PickedStatePlaceholder = "FL";
                    ZipCodeEntry.Text = "12345";
                }
                else
                {
                    ViewModel.IsRetryState = true;

                    //Starting our setup for the customer retry layout.
                    SetupCustomerRetryLayout();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With updateScreen false, fills the same fixed values; with true, builds the document
        /// upload section from ViewModel.Document through SetDocumentUploadView.
        /// </summary>
        void PopulateVerifyDocumentInfo(bool updateScreen = false)
        {
            try
            {
                if (updateScreen == false)
                {
                    FirstNameEntry.Text = "document";
                    PhoneNumberView.Text = "5555550100";

                    if (ViewModel.IsRetryState)
                        SSN.HiddenEntryText = "0000";

                    AddressEntry.Text = "100 Sample St";
                    CityEntry.Text = "Springfield";
                    StatePicker.PickedStatePlaceholder = "FL";
                    ZipCodeEntry.Text = "12345";
                }
                else
                {
                    SetDocumentUploadView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Fills the fixed values whatever updateScreen is; the parameter is not read.
        /// </summary>
        void PopulateVerifiedState(bool updateScreen = false)
        {
            try
            {
                FirstNameEntry.Text = "verified";
                PhoneNumberView.Text = "5555550100";

                //Don't have CustomerDetails entity model to get the last 4 of their social.
                if (ViewModel.IsRetryState)
                    SSN.HiddenEntryText = "0000";

                AddressEntry.Text = "100 Sample St";
                CityEntry.Text = "Springfield";
                StatePicker.PickedStatePlaceholder = "FL";
                ZipCodeEntry.Text = "12345";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With updateScreen false, fills fixed values. With true, replaces the root navigation
        /// page with the account suspended page, which takes the user away from this form.
        /// </summary>
        void PopulateSuspendedState(bool updateScreen = false)
        {
            try
            {
                if (updateScreen == false)
                {
                    FirstNameEntry.Text = "suspended";
                    PhoneNumberView.Text = "5555550100";

                    //Don't have CustomerDetails entity model to get the last 4 of their social.
                    if (ViewModel.IsRetryState == false)
                        SSN.HiddenEntryText = "0000";

                    AddressEntry.Text = "100 Sample St";
                    CityEntry.Text = "Springfield";
                    StatePicker.PickedStatePlaceholder = "FL";
                    ZipCodeEntry.Text = "12345";
                }
                else
                {
                    SetRootNavigationPage(new AccountSuspendedPage(false, false, null), null);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The checkbox affects PerformVerification only outside the retry state, but the buttons
        /// are refreshed on every change.
        /// </summary>
        void TermsOfServiceCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (PerformVerification())
                {
                    VerifyButton.IsEnabled = true;
                    RetryVerifyButton.IsEnabled = true;
                }
                else
                {
                    VerifyButton.IsEnabled = false;
                    RetryVerifyButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows the payments info popup when the header's info icon is tapped, and reports any
        /// failure to open it.
        /// </summary>
        async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            try
            {
                var paymentsInfoPopup = new PaymentsInfoPopup();

                await ShowPopupPageAsync(paymentsInfoPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
