/*
 * Collects a person's identity details and submits them to create and verify a money-transfer
 * customer or to retry a failed verification. It can also show a document-upload section backed by
 * an attachment service. Each constructor resolves its services from Startup.ServiceProvider and
 * builds the XAML, then ties the attachment service to AttachmentsBar before InitPage runs.
 * InitPage either shows the welcome state or refreshes the UI and starts loading, and the loading
 * hooks fetch the terms of service and the latest customer document. DetermineRetryState picks a
 * layout from the customer's status. The Verify and Retry handlers check the form, send a request
 * built from its fields and, on success, make VerificationStatusPage the navigation root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PhoneNumbers;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Toggles;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.DTO.Dwolla.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyIdentityPage : Xaml.Controls.BasePage<VerifyIdentityPageViewModel>
    {
        private PhoneNumberUtil _phoneNumberUtil;
        private AsYouTypeFormatter _phoneNumberFormatter;
        private readonly MoneyTransferApiService _moneyTransferApiService;
        private readonly UserDataManager _userDataManager;
        private readonly IAttachmentService _attachmentService;
        
        /// <summary>
        /// Each entry pairs the caption shown on the country button (code, spaces and a down-arrow
        /// glyph) with the text for the picker list and the region code.
        /// </summary>
        private readonly List<CountryCode> _countryCodes = new()
        {
            new CountryCode() { Code = "+1   ▾", CountryDisplayText = "United States (+1)", RegionCode = "US" },
            new CountryCode() { Code = "+44   ▾", CountryDisplayText = "United Kingdom (+44)", RegionCode = "GB" },
            new CountryCode() { Code = "+61   ▾", CountryDisplayText = "Australia (+61)", RegionCode = "AU" },
        };

        /// <summary>
        /// Keyed by two-letter abbreviation, 51 entries: the 50 states plus DC. SetPickerSource
        /// fills StatePicker from the keys only, so the full names are never shown.
        /// </summary>
        private Dictionary<string, string> _states = new()
        {
            { "AL", "Alabama" }, { "AK", "Alaska" }, { "AZ", "Arizona" }, { "AR", "Arkansas" }, { "CA", "California" }, { "CO", "Colorado" },
            { "CT", "Connecticut" }, { "DE", "Delaware" }, { "DC", "District of Columbia" }, { "FL", "Florida" }, { "GA", "Georgia" }, { "HI", "Hawaii" },
            { "ID", "Idaho" }, { "IL", "Illinois" }, { "IN", "Indiana" }, { "IA", "Iowa" }, { "KS", "Kansas" }, { "KY", "Kentucky" },
            { "LA", "Louisiana" }, { "ME", "Maine" }, { "MD", "Maryland" }, { "MA", "Massachusetts" }, { "MI", "Michigan" }, { "MN", "Minnesota" },
            { "MS", "Mississippi" }, { "MO", "Missouri" }, { "MT", "Montana" }, { "NE", "Nebraska" }, { "NV", "Nevada" }, { "NH", "New Hampshire" },
            { "NJ", "New Jersey" }, { "NM", "New Mexico" }, { "NY", "New York" }, { "NC", "North Carolina" }, { "ND", "North Dakota" }, { "OH", "Ohio" },
            { "OK", "Oklahoma" }, { "OR", "Oregon" }, { "PA", "Pennsylvania" }, { "RI", "Rhode Island" }, { "SC", "South Carolina" }, { "SD", "South Dakota" },
            { "TN", "Tennessee" }, { "TX", "Texas" }, { "UT", "Utah" }, { "VT", "Vermont" }, { "VA", "Virginia" }, { "WA", "Washington" },
            { "WV", "West Virginia" }, { "WI", "Wisconsin" }, { "WY", "Wyoming" },
        };

        public VerifyIdentityPage() : base(true, true, true)
        {
            // Services are resolved before InitializeComponent, so they already exist when the
            // XAML-named controls are wired to them below.
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            _attachmentService = Startup.ServiceProvider.GetService<IAttachmentService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            InitializeComponent();

            // This has to run after InitializeComponent, because AttachmentsBar is only created
            // there.
            _attachmentService.ConnectToAttachmentBar(AttachmentsBar);
            // The page takes at most one attachment, the single identity document.
            _attachmentService.SetAttachmentLimit(1);

            InitPage();
        }

        /// <summary>
        /// Stores the passed manager before InitPage, so the terms and document loads it starts act
        /// on this instance.
        /// </summary>
        public VerifyIdentityPage(MoneyTransferManager moneyTransferData) : base(true, true, true)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            _attachmentService = Startup.ServiceProvider.GetService<IAttachmentService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            InitializeComponent();

            // Done before the attachment wiring and InitPage, because the loading hooks read
            // ViewModel.MoneyTransferManager.
            ViewModel.MoneyTransferManager = moneyTransferData;

            _attachmentService.ConnectToAttachmentBar(AttachmentsBar);
            _attachmentService.SetAttachmentLimit(1);

            InitPage();
        }

        protected override void InitPage()
        {
            // Until the payments welcome has been seen, only the welcome state is set and no data
            // is requested. The else branch refreshes the UI and starts the API load.
            if (!AppSettings.HasViewedPaymentsWelcome)
            {
                SetPageState(PageState.Welcome, true);
            }
            else
            {
                UpdatePageUIFromState();
                GetDataFromAPI();
            }
        }

        protected override void InitViewModel()
        {
            ViewModel = new VerifyIdentityPageViewModel();
        }

        /// <summary>
        /// Loads the terms first and then the latest customer document. The returned flag reflects
        /// only the terms fetch; the document call's result is discarded. Any exception is sent to
        /// Raygun and reported as false.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                bool fetchedTos = await ViewModel.MoneyTransferManager.GetDwollaTos();

                await GetLatestCustomerDocumentAsync();

                return fetchedTos;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }

        /// <summary>
        /// An update refreshes only the customer document. The terms are not fetched again, and the
        /// document call's result is returned directly.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await GetLatestCustomerDocumentAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }

        /// <summary>
        /// Does the same work as the initial load: terms, then document, returning only the terms
        /// result.
        /// </summary>
        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                bool fetchedTos = await ViewModel.MoneyTransferManager.GetDwollaTos();

                await GetLatestCustomerDocumentAsync();

                return fetchedTos;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }

        /// <summary>
        /// No post-processing step: the task completes immediately for both updates and resets.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                return Task.CompletedTask;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// The loading, error, disconnected and loaded setters each show exactly one of the four
        /// top-level views and hide the other three.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;

            // Only the loaded state calls OnPageStateChanged, once FeatureView is visible.
            OnPageStateChanged();
        }

        /// <summary>
        /// Welcome hides all four views and the header info icon, so the page shows only the
        /// welcome content.
        /// </summary>
        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        public override async void SetOrUpdatePage_UI(bool isUpdate)
        {
            if (ViewModel is { IsPageSetup: false } || isUpdate)
            {

            }
        }

        #region Pickers

        /// <summary>
        /// IDPicker gets three fixed document types, and StatePicker gets the abbreviations from
        /// _states.
        /// </summary>
        private void SetPickerSource()
        {
            try
            {
                IDPicker.Options = new ObservableCollection<string>
                {
                    "Passport",
                    "License",
                    "ID Card"
                };

                // The form sends the picked state's two-letter code (e.g. "FL").
                StatePicker.Options = new ObservableCollection<string>(_states.Keys);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        #region Attachment Stuff

        /// <summary>
        /// Removes the deleted item from the attachment service's displayed set, which makes room
        /// again under the one-attachment limit.
        /// </summary>
        private void AttachmentsBar_OnAttachmentDeleted(AttachmentsCollectionViewModel attachment)
        {
            _attachmentService.RemoveDisplayedAttachment(attachment);
        }

        private void AttachmentsBar_OnEnabled()
        {
            // Attachment-bar events may arrive off the UI thread, so control changes are
            // marshalled to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                FileAttachmentButton.IsEnabled = true;
                MediaLibraryAttachmentButton.IsEnabled = true;
                FileAttachmentButton.Opacity = 1;
                MediaLibraryAttachmentButton.Opacity = 1;
            });
        }

        private void AttachmentsBar_OnDisabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Disabled buttons are also dimmed to half opacity. The enabled handler sets them
                // back to 1.
                FileAttachmentButton.IsEnabled = false;
                MediaLibraryAttachmentButton.IsEnabled = false;
                FileAttachmentButton.Opacity = 0.5;
                MediaLibraryAttachmentButton.Opacity = 0.5;
            });
        }

        private void AttachmentsBar_OnChanged()
        {
            try
            {
                // Upload is enabled while at least one attachment is pending in either list. For
                // example, one vault file and zero new uploads still enables it.
                UploadButton.IsEnabled = _attachmentService.PendingVaultAttachments.Count > 0 || _attachmentService.PendingUploadAttachments.Count > 0;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void FileAttachmentButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                await _attachmentService.PickFileAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void MediaLibraryAttachmentButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                // The sheet offers the camera or the photo library, plus Cancel. The try only
                // covers building and showing the sheet; the async photo calls run later, when an
                // option is tapped.
                var cfg = new ActionSheetConfig()
                    .SetCancel("Cancel")
                    .Add("Use Camera", async () =>
                    {
                        await _attachmentService.TakePhotoAsync();
                    })
                    .Add("Photos", async () =>
                    {
                        await _attachmentService.PickPhotoAsync();
                    });

                UserDialogs.Instance.ActionSheet(cfg);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void VaultAttachmentButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                await _attachmentService.PickVaultFileAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        protected override void OnAppearing()
        {
            try
            {
                // An exception from the base appearing logic is sent to Raygun instead of reaching
                // the caller.
                base.OnAppearing();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void SetupCustomerForm(bool isRetryState = false)
        {
            try
            {
                // Retry mode shows the warning, swaps the Verify button for a Retry button that
                // starts disabled, and replaces the partial SSN field with the full-SSN field.
                if (isRetryState)
                {
                    VerifyWarningFrame.IsVisible = true;
                    VerifyButton.IsEnabled = false;
                    VerifyButton.IsVisible = false;
                    RetryVerifyButton.IsVisible = true;
                    RetryVerifyButton.IsEnabled = false;
                
                    SSN.IsVisible = false;
                    // This caption sits over the full-SSN field, which is what
                    // CreateRetryCustomerRequestFromForm reads.
                    SSNEntry.Text = "Full Social Security Number";
                    FullSSN.IsVisible = true;
                }

                // Email is shown as a label from the signed-in username, not as an editable entry.
                // Both request builders read the same setting.
                EmailLabel.Text = AppSettings.Username;
                FirstNameEntry.Text = UserData.FirstName;
                LastNameEntry.Text = UserData.LastName;
                
                // The default and the latest allowed birth date are both today minus 18 years, so
                // the picker cannot give an age under 18. For example, on a day in 2024 the latest
                // selectable date is the same day in 2006.
                DateOfBirthPicker.MinDate = DateTime.MinValue;
                DateOfBirthPicker.Date = DateTime.Now.AddYears(-18);
                DateOfBirthPicker.MaxDate = DateTime.Now.AddYears(-18);

                // Once the terms have been accepted, the checkbox and terms view are hidden, so
                // VerifyButton_Clicked skips the accept call because the box stays unchecked.
                if (ViewModel.MoneyTransferManager.DwollaTosAccepted)
                {
                    TosLabel.IsVisible = false;
                    TermsOfServiceView.IsVisible = false;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void SetupCreateCustomerLayout()
        {
            try
            {
                // Clearing has to come before setup: ClearCustomerForm blanks the name fields, and
                // SetupCustomerForm then refills them from UserData. In the reverse order the
                // names would end up empty.
                ClearCustomerForm();
                SetupCustomerForm();

                LoadingView.IsVisible = false;

                VerificationLayout.IsVisible = true;

                // Repeats the terms check in SetupCustomerForm and has the same effect.
                if (ViewModel.MoneyTransferManager.DwollaTosAccepted)
                {
                    TosLabel.IsVisible = false;
                    TermsOfServiceView.IsVisible = false;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void SetupCustomerRetryLayout()
        {
            try
            {
                // Same clear-then-fill order as the create layout, with the retry-mode changes
                // switched on.
                ClearCustomerForm();
                SetupCustomerForm(true);

                LoadingView.IsVisible = false;

                VerificationLayout.IsVisible = true;
                // The scroll brings the verification warning into view. It is not awaited, so it
                // animates after this method returns.
                VerificationScrollView.ScrollToAsync(VerifyWarningFrame, ScrollToPosition.Start, true);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void ClearCustomerForm()
        {
            try
            {
                // Only the free-text entries are blanked. The date of birth is reset by
                // SetupCustomerForm, and the email is a label.
                FirstNameEntry.Text = string.Empty;
                LastNameEntry.Text = string.Empty;
                PhoneNumberView.Text = string.Empty;
                SSN.HiddenEntryText = string.Empty;
                AddressEntry.Text = string.Empty;
                AddressLine2Entry.Text = string.Empty;
                CityEntry.Text = string.Empty;
                ZipCodeEntry.Text = string.Empty;
            }
            catch (Exception exception)
            {

                RaygunHelper.SendInBackground(exception);
            }
        }

        private void SetupCustomerDocumentLayout()
        {
            try
            {
                // Shows the document-upload section in place of the verification form.
                LoadingView.IsVisible = false;
                DocumentVerificationLayout.IsVisible = true;
                VerificationLayout.IsVisible = false;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void DebugLoadPage()
        {
            await PushPageAsync(new ManualFraudCheckStatusPage());
        }

        private void DetermineRetryState(MoneyTransferManager moneyTransferData)
        {
            try
            {
                ViewModel.MoneyTransferManager = moneyTransferData;

                // Retry status sets the view-model flag and shows the retry form, and
                // DocumentRequired shows the document section. Any other status only stores the
                // manager and leaves the layouts as they are.
                if (moneyTransferData.Customer.Status == MoneyTransferCustomerStatus.Retry)
                {
                    ViewModel.IsRetryState = true;
                    SetupCustomerRetryLayout();
                }
                else if (moneyTransferData.Customer.Status == MoneyTransferCustomerStatus.Documentrequired)
                {
                    SetupCustomerDocumentLayout();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #region Button Events

        private async void VerifyButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled at once to stop double submits. Every exit path below
                // turns it back on unless the page navigates away.
                VerifyButton.IsEnabled = false;

                // Only when PerformVerification passes does a request get sent. Otherwise the
                // button is re-enabled and nothing else happens.
                if (PerformVerification(true))
                {
                    ShowPopupLoadingSpinner("");

                    // The terms are accepted before the customer is created. If the terms call
                    // throws, the catch below logs the error, clears the spinner and turns the
                    // button back on.
                    if (TermsOfServiceCheckBox.IsChecked)
                    {
                        await ViewModel.MoneyTransferManager.AcceptDwollaTos(ViewModel.MoneyTransferManager.DwollaTos.ItemID);
                    }

                    CreateCustomerRequest request = CreateCustomerRequestFromForm();
                    // Creates the customer and starts verification in one call, using the fields
                    // captured by CreateCustomerRequestFromForm.
                    var result = await _moneyTransferApiService.CreateAndVerifyCustomerAsync(request);

                    if (result.Success)
                    {
                        ClearPopupLoadingSpinner();
                        // Success replaces the navigation root, so the user cannot navigate back
                        // to this form.
                        SetRootNavigationPage(new VerificationStatusPage());
                    }
                    else
                    {
                        ClearPopupLoadingSpinner();

                        // Only the customer-exists error shows an alert with the server's message.
                        // Other error codes just re-enable the button, with no message.
                        if (result.ErrorCode == CreateAndVerifyCustomerError.CustomerExists)
                        {
                            var errorMessage = result.ErrorMessage;

                            ShowErrorAlert("Error Validating", errorMessage);
                        }

                        VerifyButton.IsEnabled = true;
                    }
                }
                else
                {
                    VerifyButton.IsEnabled = true;
                }

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                ClearPopupLoadingSpinner();
                VerifyButton.IsEnabled = true;
            }
        }

        private async void RetryVerifyButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Follows the same disable, validate, submit and re-enable pattern as
                // VerifyButton_Clicked, but sends a retry request built from the full-SSN field.
                RetryVerifyButton.IsEnabled = false;

                if (PerformVerification(true))
                {
                    ShowPopupLoadingSpinner("");
                    MoneyTransferCustomerRetryRequest request = CreateRetryCustomerRequestFromForm();
                    // The result's error code is RetryCustomerError rather than the create error
                    // type, so the alert check below tests for a missing customer.
                    RetryCustomerResult result = await _moneyTransferApiService.RetryCustomerAsync(request);

                    if (result.Success)
                    {
                        ClearPopupLoadingSpinner();
                        // As with creation, success makes the status page the new root.
                        SetRootNavigationPage(new VerificationStatusPage());
                    }
                    else
                    {
                        ClearPopupLoadingSpinner();

                        // Only customer-not-found shows the server's message. Other failures only
                        // re-enable the Retry button.
                        if (result.ErrorCode == RetryCustomerError.CustomerNotFound)
                        {
                            var errorMessage = result.ErrorMessage;

                            ShowErrorAlert("Error Validating", errorMessage);
                        }

                        RetryVerifyButton.IsEnabled = true;
                    }

                    ClearPopupLoadingSpinner();
                }
                else
                {
                    RetryVerifyButton.IsEnabled = true;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                ClearPopupLoadingSpinner();
                RetryVerifyButton.IsEnabled = true;
            }
        }

        #endregion

        #region Functions

        private CreateCustomerRequest CreateCustomerRequestFromForm()
        {
            // Becomes the picked state value, or stays empty when none is picked. The create
            // request is still built in that case.
            var stateText = string.Empty;

            if (!string.IsNullOrEmpty(StatePicker.PickedStatePlaceholder))
            {
                stateText = StatePicker.PickedStatePlaceholder;
            }
            // Email comes from the signed-in username, the SSN comes from the partial SSN field,
            // and Type is always "personal".
            return new CreateCustomerRequest
            {
                FirstName = FirstNameEntry.Text,
                LastName = LastNameEntry.Text,
                Email = AppSettings.Username,
                Phone = PhoneNumberView.Text,
                DateOfBirth = DateOfBirthPicker.Date,
                Ssn = SSN.HiddenEntryText,
                Address1 = AddressEntry.Text,
                Address2 = AddressLine2Entry.Text,
                City = CityEntry.Text,
                State = stateText,
                PostalCode = ZipCodeEntry.Text,
                Type = "personal"
            };
        }

        private MoneyTransferCustomerRetryRequest CreateRetryCustomerRequestFromForm()
        {
            // The retry request wraps two identifiers from the stored customer around the form
            // data, so ViewModel.MoneyTransferManager.Customer has to be set before this runs.
            MoneyTransferCustomerRetryRequest request = new MoneyTransferCustomerRetryRequest();

            request.ExternalCustomerId = ViewModel.MoneyTransferManager.Customer.ExternalId;
            request.MoneyTransferCustomerId = ViewModel.MoneyTransferManager.Customer.Id;

            var stateText = string.Empty;

            if (!string.IsNullOrEmpty(StatePicker.PickedStatePlaceholder))
            {
                stateText = StatePicker.PickedStatePlaceholder;
            }
            else
            {
                // Unlike the create builder, this one returns null when no state has been picked.
                return null;
            }

            // Holds the same fields as the create request, except that the SSN is read from
            // FullSSN, the full-number field shown only in retry mode.
            var retryCustomerDTO = new RetryCustomerRequest
            {
                FirstName = FirstNameEntry.Text,
                LastName = LastNameEntry.Text,
                Email = AppSettings.Username,
                Phone = PhoneNumberView.Text,
                DateOfBirth = DateOfBirthPicker.Date,
                Ssn = FullSSN.HiddenEntryText,
                Address1 = AddressEntry.Text,
                Address2 = AddressLine2Entry.Text,
                City = CityEntry.Text,
                State = stateText,
                PostalCode = ZipCodeEntry.Text,
                Type = "personal"
            };

            // The form data is nested under ExternalRequest, next to the customer identifiers set
            // above.
            request.ExternalRequest = retryCustomerDTO;

            return request;
        }

        #endregion
    }
}
