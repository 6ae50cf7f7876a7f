/*
 * Lets a user invite a co-parent to match by sending their match ID by email or SMS, or by copying
 * it to the clipboard. The dropdown selection is stored in _currentInvitationType, which decides
 * which input layout is visible, how FormIsValid checks the form and what ButtonSend_Clicked does.
 * Phone input is reformatted on every change by an as-you-type formatter built for the selected
 * country, and a country popup swaps both the prefix and the formatter. A send runs
 * CreateSendMatchRequest, then SendMatchCode, then HandleSendMatchCodeResult, which shows a toast,
 * while most handlers report caught exceptions through RaygunHelper.SendInBackground.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using PhoneNumbers;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Buttons;
using JaltaRix.Rebrand.Xaml.Components;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.DTOs.Signup.Requests;
using JaltaRix.Resx;
using ALRITRA.Core.DTOs;
using JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup;
using JaltaRix.Rebrand.Pages.Login.Matching;
using JaltaRix.Models.Calling;

namespace JaltaRix.Rebrand.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InviteCoparentPage : BasePage
    {
        /// <summary>
        /// Shared phone number utility used for every parse and validity check, and as the factory
        /// for _phoneNumberFormatter.
        /// </summary>
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// Country whose Code is glued in front of the typed number for the first parse attempt and
        /// whose RegionCode is the fallback parse region and the formatter's region.
        /// </summary>
        private CountryCode _selectedCountryCode { get; set; }
        /// <summary>
        /// Match ID shown in LabelMatchId and copied to the clipboard; CopyToClipboard does nothing
        /// when it is null or empty.
        /// </summary>
        private string _inviteCode;
        /// <summary>
        /// Fixed choices passed to CountryCodeSelectorPopup; the first entry is the default
        /// selection set in the constructor.
        /// </summary>
        private List<CountryCode> _countryCodes = new List<CountryCode> 
        { 
            new CountryCode
            {
                Code = "+1",
                CountryDisplayText = "+1 (United States)",
                RegionCode = "US"
            },
            new CountryCode
            {
                Code = "+44",
                CountryDisplayText = "+44 (United Kingdom)",
                RegionCode = "GB"
            },
            new CountryCode
            {
                Code = "+61",
                CountryDisplayText = "+61 (Australia)",
                RegionCode = "AU"
            }
        };
        /// <summary>
        /// Dropdown items: DisplayName is the text shown in the picker, and InvitationType is
        /// copied into _currentInvitationType when an item is picked.
        /// </summary>
        private List<CoparentInvitationType> InvitationTypes { get; set; } = new List<CoparentInvitationType> {
            new CoparentInvitationType
            {
                DisplayName = "Send an email",
                InvitationType = CoparentInvitationTypeEnum.SendEmail
            },
            new CoparentInvitationType {
                DisplayName = "Send SMS text",
                InvitationType = CoparentInvitationTypeEnum.SendText
            },
            new CoparentInvitationType {
                DisplayName = "Copy Match ID",
                InvitationType = CoparentInvitationTypeEnum.CopyMatchId
            }
        };
        /// <summary>
        /// Only decides whether GuidedMatchStepGrid is shown.
        /// </summary>
        private bool _isFromGuidedStep;
        /// <summary>
        /// Created for one region, so SetSelectedCountryCode must rebuild it when the country
        /// changes; the text handler clears it and replays the digits on each change.
        /// </summary>
        private AsYouTypeFormatter _phoneNumberFormatter;
        private readonly SignUpApiService _signUpApiService;
        /// <summary>
        /// Read by FormIsValid and ButtonSend_Clicked; until the user picks a dropdown item it
        /// holds the enum's default value.
        /// </summary>
        private CoparentInvitationTypeEnum _currentInvitationType;

        public InviteCoparentPage(string inviteCode, bool isFromGuidedStep) : base(true, true, false, false)
        {
            InitializeComponent();
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            _inviteCode = inviteCode;
            _isFromGuidedStep = isFromGuidedStep;
            // Must be set before the formatter on the next lines is created, because the formatter
            // is built from its RegionCode.
            _selectedCountryCode = _countryCodes[0];
            _phoneNumberUtil = PhoneNumberUtil.GetInstance();
            _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(_selectedCountryCode.RegionCode);
            DropDownInvitationOptions.PickerObjectItemSource = InvitationTypes;
            // Tells the picker to display each item's DisplayName property instead of the object
            // itself.
            DropDownInvitationOptions.ObjectItemSourceDisplayBinding = new Binding(nameof(CoparentInvitationType.DisplayName));

            UpdateUI();
        }

        /// <summary>
        /// Fills only the match ID and guided-step visibility; the overload taking an invitation
        /// type switches the input layouts.
        /// </summary>
        private void UpdateUI()
        {
            LabelMatchId.Text = _inviteCode;
            GuidedMatchStepGrid.IsVisible = _isFromGuidedStep;
        }

        /// <summary>
        /// Casts the picker selection, so a non-CoparentInvitationType item throws and is reported;
        /// a null selection changes nothing.
        /// </summary>
        private void DropDownInvitationOptions_OnItemSelected()
        {
            try
            {
                var item = (CoparentInvitationType)DropDownInvitationOptions.PickerSelectedItem;
                if(item != null)
                {
                    _currentInvitationType = item.InvitationType;
                    UpdateUI(item.InvitationType);
                }
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Shows exactly one of the three layouts. The button starts enabled only for Copy; for
        /// email and SMS it stays disabled until a text-change handler re-runs FormIsValid.
        /// Choosing SMS reapplies the current country so the phone entry shows its prefix.
        /// </summary>
        private void UpdateUI(CoparentInvitationTypeEnum invitationType)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SenddEmailLayout.IsVisible = invitationType == CoparentInvitationTypeEnum.SendEmail;
                SendTextLayout.IsVisible = invitationType == CoparentInvitationTypeEnum.SendText;
                CopyMatchIdLayout.IsVisible = invitationType == CoparentInvitationTypeEnum.CopyMatchId;
                ButtonSend.IsEnabled = invitationType == CoparentInvitationTypeEnum.CopyMatchId;
                ButtonSend.Text = invitationType == CoparentInvitationTypeEnum.CopyMatchId ? "Copy" : "Send";
                if (invitationType == CoparentInvitationTypeEnum.SendText)
                {
                    SetSelectedCountryCode(_selectedCountryCode);
                }
            });
        }


        /// <summary>
        /// Turns any thrown exception into a failed result, so callers always get a result object
        /// to inspect instead of an exception.
        /// </summary>
        private async Task<ApiRequestResult<SendMatchCodeResult, SendMatchCodeError>> SendMatchCode(SendMatchCodeRequest request)
        {
            try
            {
                return await _signUpApiService.SendMatchCodeAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new ApiRequestResult<SendMatchCodeResult, SendMatchCodeError>(false);
            }
        }

        /// <summary>
        /// Re-evaluates silently on each keystroke; error messages appear only when the button is
        /// pressed.
        /// </summary>
        private void EntryCoparentsEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            ButtonSend.IsEnabled = FormIsValid();
        }

        /// <summary>
        /// Clears any email error as soon as the field gains focus.
        /// </summary>
        private void EntryCoparentsEmail_OnFocused()
        {
            ShowEmailEntryErrorState(false);
        }

        /// <summary>
        /// async void, so no caller can await it or catch its errors; everything is caught here.
        /// Empty input sends nothing and shows no message.
        /// </summary>
        private async void CreateSendMatchRequest(SendMatchCodeRequestType type)
        {
            try
            {
                if (type == SendMatchCodeRequestType.Email)
                {
                    var email = EntryCoparentsEmail.Text;
                    if (!string.IsNullOrEmpty(email))
                    {
                        var request = new SendMatchCodeRequest
                        {
                            Type = type,
                            CoParentEmail = email
                        };
                        var result = await SendMatchCode(request);
                        HandleSendMatchCodeResult(result);
                    }
                }
                else
                {
                    var phoneNumber = EntryCoparentsPhoneNumber.Text;
                    if (!string.IsNullOrEmpty(phoneNumber))
                    {
                        // The number is parsed with the country prefix glued on and no default
                        // region, falling back to the region code as validation does, then sent
                        // as "+" plus country code plus national number.
                        // Example: prefix "+44" and "7911 123456" become "+447911123456". A
                        // leading zero on the national number is not kept by this format.
                        PhoneNumber number = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);
                        // If the glued form is not valid, the typed text is reparsed as a national
                        // number of the selected region; this second result is used whether or not
                        // it validates.
                        if (_phoneNumberUtil.IsValidNumber(number) == false)
                        {
                            number = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);
                        }
                        string formattedNumber = $"+{number.CountryCode}{number.NationalNumber}";
                        var request = new SendMatchCodeRequest
                        {
                            Type = type,
                            CoParentPhone = formattedNumber
                        };
                        var result = await SendMatchCode(request);
                        HandleSendMatchCodeResult(result);
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows one toast per outcome; a failure whose ErrorCode matches none of the cases below
        /// shows nothing.
        /// </summary>
        private async void HandleSendMatchCodeResult(ApiRequestResult<SendMatchCodeResult, SendMatchCodeError> result)
        {
            if (result.Success)
            {
                await ToastBar.ShowAsync("Invitation sent succesfully");
            }
            else
            {
                switch (result.ErrorCode)
                {
                    case SendMatchCodeError.GenericError:
                        await ToastBar.ShowAsync("An error has occurred", isWarning: true);
                        break;
                    case SendMatchCodeError.EmailRateLimitError:
                        await ToastBar.ShowAsync("Email invite limit for the day has been reached.", isWarning: true);
                        break;
                    case SendMatchCodeError.EmailRepeatError:
                        await ToastBar.ShowAsync("You have recently sent an invite to this Email. Please try again later.", isWarning: true);
                        break;
                    case SendMatchCodeError.PhoneRateLimitError:
                        await ToastBar.ShowAsync("Phone number invite limit for the day has been reached.", isWarning: true);
                        break;
                    case SendMatchCodeError.PhoneRepeatError:
                        await ToastBar.ShowAsync("You have recently sent an invite to this phone number. Please try again later.", isWarning: true);
                        break;
                }
            }
        }

        /// <summary>
        /// The popup opens with the current country preselected, and the Disappearing handler is
        /// attached before it is shown so the choice is picked up when it closes.
        /// </summary>
        private async void EntryPhoneNumber_PrefixTapped()
        {
            try
            {
                CountryCodeSelectorPopup ccPopup = new CountryCodeSelectorPopup(_countryCodes)
                {
                    SelectedCountryCode = _selectedCountryCode
                };

                ccPopup.Disappearing += CountryCodePopup_Disappearing;

                await ShowPopupPageAsync(ccPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// A cancelled popup leaves the selection, prefix and formatter unchanged.
        /// </summary>
        private void CountryCodePopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var popup = sender as CountryCodeSelectorPopup;
                if (popup.IsCancelled)
                    return;
                SetSelectedCountryCode(popup.SelectedCountryCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Keeps three things in step: the stored country, the prefix shown in the entry and the
        /// formatter's region, so the next edit is formatted for the new country.
        /// </summary>
        private void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                _selectedCountryCode = selectedCountryCode;
                EntryCoparentsPhoneNumber.AssignPrefix(_selectedCountryCode.Code);
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(selectedCountryCode.RegionCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same two-stage check as PhoneNumberIsValid, but it also sets the send button state;
        /// Parse can throw NumberParseException for unparseable text, which reaches the caller.
        /// </summary>
        private bool PerformPhoneNumberValidation()
        {
            var result = true;
            var phoneNumber = EntryCoparentsPhoneNumber.Text.Trim();
            PhoneNumber number = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);
            if (_phoneNumberUtil.IsValidNumber(number) == false)
            {
                number = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);
                if (_phoneNumberUtil.IsValidNumber(number) == false)
                {
                    result = false;
                }
            }

            ButtonSend.IsEnabled = result;
            return result;
        }

        /// <summary>
        /// Rebuilds the whole text on each change by clearing the formatter and feeding it only the
        /// digits, keeping the output of the last digit. Example: "(202) 555" replays 2,0,2,5,5,5,
        /// and text with no digits becomes empty. Setting Text fires this handler again, but
        /// formatting already formatted text gives the same string, so it settles.
        /// </summary>
        private void EntryCoparentsPhoneNumber_TextChangedEvent(object sender, TextChangedEventArgs e)
        {
            try
            {
                ShowPhoneEntryErrorState(false);
                // Stops the re-entry once the text no longer changes.
                if (string.Equals(e.OldTextValue, e.NewTextValue))
                    return;
                string newFormattedNumber = string.Empty;
                _phoneNumberFormatter.Clear();
                var phoneNumber = e.NewTextValue;
                for (int i = 0; i < phoneNumber.Length; i++)
                {
                    char phoneNumberDigit = phoneNumber[i];
                    if (char.IsDigit(phoneNumberDigit))
                    {
                        newFormattedNumber = _phoneNumberFormatter.InputDigit(phoneNumberDigit);
                    }

                }

                EntryCoparentsPhoneNumber.Text = newFormattedNumber;
                // Validation can throw NumberParseException for partial input; that is swallowed
                // below and the button keeps its previous state.
                ButtonSend.IsEnabled = FormIsValid();
            }
            catch (NumberParseException) { }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ViewAccountDetails_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PushPageAsync(new MatchAccountPage(false, false, false), true);
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SignOut_Tapped(object sender, EventArgs e)
        {
            try
            {
                await _mainNavigationService.ExitApplicationAsync(false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Validates with error messages shown; for SMS a number that cannot be parsed throws here
        /// and is reported instead of sent.
        /// </summary>
        private void ButtonSend_Clicked(object sender, EventArgs e)
        {
            try
            {
                if(FormIsValid(includeErrorState: true))
                {
                    switch (_currentInvitationType)
                    {
                        case CoparentInvitationTypeEnum.SendEmail:
                            CreateSendMatchRequest(SendMatchCodeRequestType.Email);
                            break;
                        case CoparentInvitationTypeEnum.SendText:
                            CreateSendMatchRequest(SendMatchCodeRequestType.SMS);
                            break;
                        case CoparentInvitationTypeEnum.CopyMatchId:
                            CopyToClipboard();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The toast appears only on emulators or iOS; on other physical devices the copy gives no
        /// message from this code.
        /// </summary>
        private async void CopyToClipboard()
        {
            try
            {
                if (!string.IsNullOrEmpty(_inviteCode))
                {
                    await Xamarin.Essentials.Clipboard.SetTextAsync(_inviteCode);
                    // Checks the platform after the clipboard write, so the write is attempted on
                    // every platform.
                    if (Xamarin.Essentials.DeviceInfo.DeviceType == Xamarin.Essentials.DeviceType.Virtual || Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS)
                    {
                        await ToastBar.ShowAsync("Copied to clipboard");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With includeErrorState false the checks stay silent, for keystrokes; with true they also
        /// show error messages. An invitation type outside the three cases is never valid.
        /// </summary>
        private bool FormIsValid(bool includeErrorState = false)
        {
            switch (_currentInvitationType)
            {
                case CoparentInvitationTypeEnum.SendEmail:
                    return includeErrorState == false ? EmailIsValid() : ValidateEmail();
                case CoparentInvitationTypeEnum.SendText:
                    return PhoneNumberIsValid(includeErrorState);
                case CoparentInvitationTypeEnum.CopyMatchId:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// After trimming, the text must be non-blank and pass CommonHelper.IsValidEmailFormat; a
        /// null Text throws on Trim.
        /// </summary>
        private bool EmailIsValid()
        {
            var email = EntryCoparentsEmail.Text.Trim();
            return !string.IsNullOrEmpty(email)
                && !string.IsNullOrWhiteSpace(email)
                && CommonHelper.IsValidEmailFormat(email);
        }

        /// <summary>
        /// Same rule as EmailIsValid, but it also sets the error label and entry style to match; an
        /// exception counts as invalid.
        /// </summary>
        private bool ValidateEmail()
        {
            try
            {
                var email = EntryCoparentsEmail.Text.Trim();
                if (string.IsNullOrEmpty(email) || string.IsNullOrWhiteSpace(email))
                {
                    ShowEmailEntryErrorState(true, "Please enter an email address.");
                    return false;
                }

                if (CommonHelper.IsValidEmailFormat(email))
                {
                    ShowEmailEntryErrorState(false);
                    return true;
                }
                else
                {
                    ShowEmailEntryErrorState(true, "Please enter a valid email address.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return false;
        }

        /// <summary>
        /// The label update is posted to the main thread, but the entry's valid or invalid state is
        /// set right away on the calling thread.
        /// </summary>
        private void ShowEmailEntryErrorState(bool isError, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InvalidEmailLabel.Text = message;
                InvalidEmailLabel.IsVisible = isError;
            });

            if (isError)
                EntryCoparentsEmail.SetInvalidState();
            else
                EntryCoparentsEmail.SetValidState();
        }

        /// <summary>
        /// Unlike the email version, this changes only the label and not the entry's styling.
        /// </summary>
        private void ShowPhoneEntryErrorState(bool isError, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InvalidNumberLabel.Text = message;
                InvalidNumberLabel.IsVisible = isError;
            });
        }

        /// <summary>
        /// Tries the country prefix plus the text with no region first, then the text as a national
        /// number of the selected region; invalid only if both fail. Parse throws
        /// NumberParseException on unparseable input, which propagates to the caller.
        /// </summary>
        private bool PhoneNumberIsValid(bool includeErrorState)
        {
            var result = true;
            var phoneNumber = EntryCoparentsPhoneNumber.Text.Trim();
            PhoneNumber number = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);
            if (_phoneNumberUtil.IsValidNumber(number) == false)
            {
                number = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);
                if (_phoneNumberUtil.IsValidNumber(number) == false)
                {
                    result = false;
                    if (includeErrorState)
                    {
                        ShowPhoneEntryErrorState(true, "Phone number is not valid");
                    }
                }
            }

            return result;
        }

        void IconBackButton_SVGIconClickedEvent(System.Object sender, System.EventArgs e)
        {
            // Closes this page through the base page's RemovePage.
            RemovePage();
        }
    }
}
