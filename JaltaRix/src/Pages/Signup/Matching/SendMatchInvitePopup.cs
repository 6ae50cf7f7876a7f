/*
 * Shows a popup that lets the user send their match invite code to another person by email or text
 * message, or copy the code. The constructor chooses between a prompt and the main send body,
 * fills the country-code picker and displays the code. Tapping one of three mode buttons
 * highlights it, shows its body and hides the other two. A send click validates the input, builds
 * a SendMatchCodeRequest in CreateSendMatchRequest, awaits the sign-up API through SendMatchCode
 * and turns the result into a message in HandleSendMatchCodeResult. UI changes are queued onto the
 * main thread, and several handlers report exceptions instead of rethrowing them.
 */
using Acr.UserDialogs;
using PhoneNumbers;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Controls.Pages;
using JaltaRix.Models.Calling;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.Matching
{
    public partial class SendMatchInvitePopup : BasePopupPage
    {
        /// <summary>
        /// Created on the first TextButtonTapped. The text-send path uses it to parse and validate
        /// numbers, and SetSelectedCountryCode uses it to create formatters.
        /// </summary>
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// Formats the phone entry for the selected region. TextButtonTapped first sets it to a US
        /// formatter and SetSelectedCountryCode replaces it. While it is null, the phone entry's
        /// TextChanged handler returns without doing anything.
        /// </summary>
        private AsYouTypeFormatter _phoneNumberFormatter;
        private string _inviteCode;

        /// <summary>
        /// Order matters here. Index 0 is the default selection, and the Android action sheet
        /// refers to indices 0, 1 and 2 directly. Code is put in front of the typed digits for
        /// parsing, RegionCode chooses the formatter region, and CountryDisplayText is the text
        /// shown in the picker and in the action sheet.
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
        /// The constructor sets this to the first entry. After that it changes only through
        /// SetSelectedCountryCode.
        /// </summary>
        private CountryCode SelectedCountryCode
        {
            get;
            set;
        }

        private SignUpApiService _signUpApiService;

        /// <summary>
        /// Each flag lets its tracking event fire only on the first valid send of that kind in this
        /// popup instance, however many sends follow.
        /// </summary>
        private bool _emailSentTracked;
        private bool _textSentTracked;
        private bool _matchidCopyTracked;

        /// <summary>
        /// promptUser chooses whether the prompt layout or the send body shows first.
        /// ConfirmButton_Clicked later switches from the prompt to the body.
        /// </summary>
        public SendMatchInvitePopup(string inviteCode, bool promptUser = false)
        {
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            if (promptUser)
            {
                ShowPrompt();
            }
            else
            {
                ShowSendMatchInviteBody();
            }

            CountryCodePicker.ItemsSource = _countryCodes;
            CountryCodePicker.ItemDisplayBinding = new Binding("CountryDisplayText");
            CountryCodePicker.SelectedIndexChanged += CountryCodePicker_SelectedIndexChanged;
            // The property is assigned directly, not through SetSelectedCountryCode, so
            // CountryCodeDisplay and the formatter are not updated here. The US formatter comes
            // from TextButtonTapped instead.
            SelectedCountryCode = _countryCodes[0];
            _inviteCode = inviteCode;
            InvitationCodeLabel.Text = inviteCode;
        }

        /// <summary>
        /// Any exception from the base OnAppearing is reported in the background, not thrown, so
        /// the popup still opens.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Both branches hide the busy spinner and replace the label text. true shows the message
        /// in white with the check image. false shows it in red and leaves the check image as it
        /// was.
        /// </summary>
        private void SetIndicatorStatus(bool verified, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (verified)
                {
                    VerificationCodeErrorLabel.IsVisible = false;
                    VerificationCodeErrorLabel.Text = string.Empty;
                    CheckingCodeIndicator.IsVisible = false;
                    CheckingCodeStatusIndicator.IsVisible = true;
                    CheckingCodeStatusIndicator.Source = "v_check.png";
                    VerificationCodeErrorLabel.TextColor = Color.White;
                    VerificationCodeErrorLabel.Text = message;
                    VerificationCodeErrorLabel.IsVisible = true;
                }
                else
                {
                    VerificationCodeErrorLabel.IsVisible = false;
                    VerificationCodeErrorLabel.Text = string.Empty;
                    CheckingCodeIndicator.IsVisible = false;
                    VerificationCodeErrorLabel.TextColor = Color.Red;
                    VerificationCodeErrorLabel.Text = message;
                    VerificationCodeErrorLabel.IsVisible = true;
                }
            });
         }

        /// <summary>
        /// Unlike SetIndicatorStatus, this never sets the label color. The text therefore keeps
        /// whichever color was set last: white after a success, red after a SetIndicatorStatus
        /// failure.
        /// </summary>
        private void SetErrorState(bool value, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    CheckingCodeIndicator.IsVisible = false;
                    VerificationCodeErrorLabel.Text = message;
                    VerificationCodeErrorLabel.IsVisible = true;
                }
                else
                {
                    VerificationCodeErrorLabel.Text = string.Empty;
                    VerificationCodeErrorLabel.IsVisible = false;
                }
            });
        }

        private void DisableEmailAddressEntry()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CoparentEmailAddressEntry.IsReadOnly = true;
                });
        }

        private void DisablePhoneNumberEntry()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CoparentPhoneNumberEntry.IsReadOnly = true;
            });
         }

        /// <summary>
        /// Only the colors change. The button stays clickable, and SendEmailInviteButton_Clicked
        /// checks the address again by itself.
        /// </summary>
        private void SetSendInviteButtonVisualDisabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SendEmailInviteButton.BackgroundColor = Color.Gray;
                SendEmailInviteButton.TextColor = Color.White;
                });
        }

        private void SetSendInviteButtonVisualEnabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SendEmailInviteButton.BackgroundColor = Color.FromHex("#0A6968"); // Primary Dark Green
                SendEmailInviteButton.TextColor = Color.White;
                });
        }

        /// <summary>
        /// true marks the email label and frame in red. false restores the normal look. It is reset
        /// on focus and whenever the email or text mode is tapped.
        /// </summary>
        private void ShowEmailEntryErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value == true)
                {
                    EmailAddressLabel.TextColor = Color.Red;
                    CoparentEmailAddressFrame.BorderColor = Color.Red;
                    CoparentEmailAddressFrame.BackgroundColor = Color.LightGray;
                }
                else
                {
                    EmailAddressLabel.TextColor = Color.White;
                    CoparentEmailAddressFrame.BorderColor = Color.FromHex("#cfcfcf");
                    CoparentEmailAddressFrame.BackgroundColor = Color.White;
                }
                });
        }

        private void ShowPrompt()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PromptLayout.IsVisible = true;
                SendMatchInviteBody.IsVisible = false;
            });
        }

        private void ShowSendMatchInviteBody()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PromptLayout.IsVisible = false;
                SendMatchInviteBody.IsVisible = true;
            });
        }

        /// <summary>
        /// Each of the three *Selected methods shows its own body, hides the other two, hides the
        /// check image and clears the error label. The tap handlers pair it with the other two
        /// *Unselected methods, so only the tapped button looks active.
        /// </summary>
        private void EmailButtonSelected()
        {
            Device.BeginInvokeOnMainThread(() =>
                        {
                            EmailButtonFrame.BackgroundColor = Color.FromHex("#68c4a4");
                            EmailButtonFrame.BorderColor = Color.FromHex("#68c4a4");
                            EmailButtonLabel.TextColor = Color.Black;

                            CheckingCodeStatusIndicator.IsVisible = false;
                            // Called inside a main-thread block, SetErrorState queues a further
                            // main-thread action, so the label is cleared after this block
                            // finishes.
                            SetErrorState(false, "");
                            EmailInviteBody.IsVisible = true;
                            PhoneInviteBody.IsVisible = false;
                            CodeInviteBody.IsVisible = false;

                            EmailButtonImage.Source = "black_email.png";
                        });
        }

        private void EmailButtonUnselected()
        {
            Device.BeginInvokeOnMainThread(() =>
                        {
                            EmailButtonFrame.BackgroundColor = Color.Transparent;
                            EmailButtonFrame.BorderColor = Color.White;
                            EmailButtonLabel.TextColor = Color.White;

                            EmailButtonImage.Source = "light_green_email.png";
                        });
        }
        private void TextButtonSelected()
        {
            Device.BeginInvokeOnMainThread(() =>
                        {
                            TextButtonFrame.BackgroundColor = Color.FromHex("#68c4a4");
                            TextButtonFrame.BorderColor = Color.FromHex("#68c4a4");
                            TextButtonLabel.TextColor = Color.Black;           

                            CheckingCodeStatusIndicator.IsVisible = false;
                            SetErrorState(false, "");
                            EmailInviteBody.IsVisible = false;
                            PhoneInviteBody.IsVisible = true;
                            CodeInviteBody.IsVisible = false;

                            TextButtonImage.Source = "black_textsms.png";
                        });
        }

        private void TextButtonUnselected()
        {
            Device.BeginInvokeOnMainThread(() =>
                        {
                            TextButtonFrame.BackgroundColor = Color.Transparent;
                            TextButtonFrame.BorderColor = Color.White;
                            TextButtonLabel.TextColor = Color.White;

                            TextButtonImage.Source = "light_green_textsms.png";
                        });
        }

        private void CodeButtonSelected()
        {
            Device.BeginInvokeOnMainThread(() =>
                        {
                            CodeButtonFrame.BackgroundColor = Color.FromHex("#68c4a4");
                            CodeButtonFrame.BorderColor = Color.FromHex("#68c4a4");
                            CodeButtonLabel.TextColor = Color.Black;

                            CheckingCodeStatusIndicator.IsVisible = false;
                            SetErrorState(false, "");
                            EmailInviteBody.IsVisible = false;
                            PhoneInviteBody.IsVisible = false;
                            CodeInviteBody.IsVisible = true;

                            CodeButtonImage.Source = "black_copy.png";
                        });
        }

        private void CodeButtonUnselected()
        {
            Device.BeginInvokeOnMainThread(() =>
                        {
                            CodeButtonFrame.BackgroundColor = Color.Transparent;
                            CodeButtonFrame.BorderColor = Color.White;
                            CodeButtonLabel.TextColor = Color.White;

                            CodeButtonImage.Source = "light_green_copy.png";
                        });
        }

        /// <summary>
        /// Closes the popup. Any failure while popping is reported instead of thrown.
        /// </summary>
        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PopupPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // On iOS only, the body's bottom padding follows the system inset plus 20. For
                // example, SystemPadding.Bottom of 34 gives a bottom padding of 54.
                if (Device.RuntimePlatform == "iOS" && e.PropertyName == "SystemPadding")
                {
                    SendMatchInviteBody.Padding = new Thickness(20, 0, 20, SystemPadding.Bottom + 20);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Sends by email only when the helper accepts the address. Otherwise it marks the entry in
        /// red and shows a message under it.
        /// </summary>
        private void SendEmailInviteButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (CommonHelper.IsValidAppEmailFormat(CoparentEmailAddressEntry.Text))
                {
                    // CreateSendMatchRequest is async void, so this call returns at its first
                    // await. The tracking below therefore runs whether or not the send later
                    // succeeds.
                    CreateSendMatchRequest(SendMatchCodeRequestType.Email);
                    if (!_emailSentTracked)
                    {
                        _eventTrackingService.TrackSignupSendEmailInvite();
                        _emailSentTracked = true;
                    }
                }
                else
                {
                    ShowEmailEntryErrorState(true);
                    SetErrorState(true, "Please enter a valid email address.");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SendTextInviteButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An empty entry is rejected before parsing is attempted.
                if (string.IsNullOrEmpty(CoparentPhoneNumberEntry.Text))
                {
                    SetErrorState(true, "Please enter a valid phone number.");
                    return;
                }

                // The selected code goes in front of the formatted entry text. For example, "+1"
                // and "(212) 555-0100" give "+1(212) 555-0100". Because of the leading '+', the
                // null default region is enough for the parser. A string it cannot parse throws
                // and is reported by the catch below.
                var phoneNumberCandidate = _phoneNumberUtil.Parse(SelectedCountryCode.Code + CoparentPhoneNumberEntry.Text, null);
                bool isValidPhoneNumber = _phoneNumberUtil.IsValidNumber(phoneNumberCandidate);

                if (isValidPhoneNumber)
                {
                    CreateSendMatchRequest(SendMatchCodeRequestType.Text);
                    if (!_textSentTracked)
                    {
                        _eventTrackingService.TrackSignupSendTextInvite();
                        _textSentTracked = true;
                    }
                }
                else
                {
                    SetErrorState(true, "Please enter a valid phone number.");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// This only restyles the send button. When the text is cleared to empty, the button keeps
        /// its last style.
        /// </summary>
        private void CoparentEmailAddressEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                if (CommonHelper.IsValidAppEmailFormat(e.NewTextValue))
                {
                    SetSendInviteButtonVisualEnabled();
                }
                else
                {
                    SetSendInviteButtonVisualDisabled();
                }
            }
        }

        /// <summary>
        /// Closes the popup without the exception handling used by the cancel button.
        /// </summary>
        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Rebuilds the formatted number from scratch on every change: it clears the formatter,
        /// feeds in each digit, drops anything else and writes the result back. For example, with
        /// the US formatter, typing 2125550100 gives "(212) 555-0100". Writing Text runs this
        /// handler again. That pass rebuilds the same string, and Xamarin.Forms raises no change
        /// for an equal value, so the loop stops. Text with no digits becomes empty.
        /// </summary>
        private void CoparentPhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (_phoneNumberFormatter == null)
                {
                    return;
                }

                var formattedPhoneNumber = string.Empty;
                _phoneNumberFormatter.Clear();
                string newTextValue = e.NewTextValue;
                int startIndex = 0;

                for (int i = startIndex; i < newTextValue.Length; i++)
                {
                    var tempChar = newTextValue[i];

                    if (char.IsDigit(tempChar))
                    {
                        // InputDigit returns the whole formatted string so far, so only the value
                        // from the last digit is kept.
                        formattedPhoneNumber = _phoneNumberFormatter.InputDigit(tempChar);
                    }
                }

                CoparentPhoneNumberEntry.Text = formattedPhoneNumber;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On Android, an action sheet lists the three fixed entries by index. Other platforms
        /// focus the picker so its own selector opens.
        /// </summary>
        private void CountryCodeGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    var actionSheetConfig = new ActionSheetConfig()
                                                .SetCancel("Cancel")
                                                .Add(_countryCodes[0].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[0]))
                                                .Add(_countryCodes[1].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[1]))
                                                .Add(_countryCodes[2].CountryDisplayText, () => SetSelectedCountryCode(_countryCodes[2]));
                    UserDialogs.Instance.ActionSheet(actionSheetConfig);
                }
                else
                {
                    CountryCodePicker.Focus();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CountryCodePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = (Picker)sender;
                int selectedIndex = picker.SelectedIndex;

                // A SelectedIndex of -1 means nothing is selected, so it is ignored.
                if (selectedIndex != -1)
                {
                    // The cast works because the constructor set ItemsSource to _countryCodes.
                    SetSelectedCountryCode(((List<CountryCode>)picker.ItemsSource)[selectedIndex]);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Focusing the entry removes the red marking left by a rejected send.
        /// </summary>
        private void CoparentEmailAddressEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowEmailEntryErrorState(false);
        }

        private async Task<ApiRequestResult<SendMatchCodeResult, SendMatchCodeError>> SendMatchCode(SendMatchCodeRequest request)
        {
            try
            {
                return await _signUpApiService.SendMatchCodeAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            // Any exception from the API call is reported and turned into an unsuccessful result.
            // Its ErrorCode then matches no listed case in HandleSendMatchCodeResult, so the
            // general message is shown.
            return new ApiRequestResult<SendMatchCodeResult, SendMatchCodeError>(false);
        }

        /// <summary>
        /// Updates the selected code, the code shown next to the phone entry and the formatter's
        /// region. Text already in the entry is reformatted only at its next change. Failures, such
        /// as no util yet, are reported and leave the earlier steps applied.
        /// </summary>
        private void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                SelectedCountryCode = selectedCountryCode;
                CountryCodeDisplay.Text = SelectedCountryCode.Code;
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(SelectedCountryCode.RegionCode);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Reads the entry again, shows the busy spinner, awaits the API and hands the result to
        /// HandleSendMatchCodeResult, which hides the spinner. An empty entry makes it do nothing.
        /// </summary>
        private async void CreateSendMatchRequest(SendMatchCodeRequestType type)
        {
            if (type == SendMatchCodeRequestType.Email)
            {
                var coParentEmail = CoparentEmailAddressEntry.Text;
                if (!string.IsNullOrEmpty(coParentEmail))
                {
                    // The busy indicator is turned off only through SetIndicatorStatus or
                    // SetErrorState, which HandleSendMatchCodeResult calls for every result.
                    CheckingCodeIndicator.IsVisible = true;

                    var request = new SendMatchCodeRequest
                    {
                        Type = type,
                        CoParentEmail = coParentEmail
                    };

                    var result = await SendMatchCode(request);
                    HandleSendMatchCodeResult(result);
                }
            }
            else
            {
                var coParentPhoneNumber = CoparentPhoneNumberEntry.Text;
                if (!string.IsNullOrEmpty(coParentPhoneNumber))
                {
                    // The number is parsed again here, without validation, because the click
                    // handler has already checked it.
                    var phoneNumberCandidate = _phoneNumberUtil.Parse(SelectedCountryCode.Code + coParentPhoneNumber, null);
                    // Normalizes the number to '+', country code and national number with no
                    // punctuation. For example, "+1(212) 555-0100" becomes "+12125550100".
                    var formattedPhoneNumber = string.Format("+{0}{1}", phoneNumberCandidate.CountryCode, phoneNumberCandidate.NationalNumber);
                    CheckingCodeIndicator.IsVisible = true;
                    var request = new SendMatchCodeRequest
                    {
                        Type = type,
                        CoParentPhone = formattedPhoneNumber
                    };

                    var result = await SendMatchCode(request);
                    HandleSendMatchCodeResult(result);
                }
            }
        }

        /// <summary>
        /// A success shows a white message with the check image. The rate-limit errors show red
        /// messages through SetIndicatorStatus. InvalidCode and any other code, including the
        /// failed result made by SendMatchCode, go through SetErrorState.
        /// </summary>
        private void HandleSendMatchCodeResult(ApiRequestResult<SendMatchCodeResult, SendMatchCodeError> result)
        {
            if (result.Success)
            {
                SetIndicatorStatus(true, "Invitation sent!");
            }
            else
            {
                switch (result.ErrorCode)
                {
                    case SendMatchCodeError.InvalidCode:
                        SetErrorState(true, "Invalid Code.");
                        break;
                    case SendMatchCodeError.SendExceededForPhone:
                        SetIndicatorStatus(false, "You have recently sent an invite to this phone number. Please try again later.");
                        break;
                    case SendMatchCodeError.SendExceededForEmail:
                        SetIndicatorStatus(false, "You have recently sent an invite to this Email. Please try again later.");
                        break;
                    case SendMatchCodeError.SendLimitExceededForMailType:
                        SetIndicatorStatus(false, "Email invite limit for the day has been reached.");
                        break;
                    case SendMatchCodeError.SendLimitExceededForPhoneType:
                        SetIndicatorStatus(false, "Phone number invite limit for the day has been reached.");
                        break;
                    default:
                        SetErrorState(true, "Unable to send the invitation. Please try again.");
                        break;
                }
            }
        }

        /// <summary>
        /// Moves from the prompt to the send body. It queues the same main-thread change as the
        /// constructor.
        /// </summary>
        private void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            ShowSendMatchInviteBody();
        }

        /// <summary>
        /// Switches to email mode and clears both entries and the email error marking, so leftover
        /// input from another mode is never sent.
        /// </summary>
        private void EmailButtonTapped(object sender, EventArgs e)
        {
            EmailButtonSelected();
            TextButtonUnselected();
            CodeButtonUnselected();
            CoparentEmailAddressEntry.Text = string.Empty;
            // Clearing the phone text also runs the phone entry's TextChanged handler, which
            // writes back an empty string.
            CoparentPhoneNumberEntry.Text = string.Empty;
            ShowEmailEntryErrorState(false);
        }

        /// <summary>
        /// Switches to text mode. The phone helpers are created here on first use, so phone parsing
        /// and formatting depend on this tap having happened.
        /// </summary>
        private void TextButtonTapped(object sender, EventArgs e)
        {
            EmailButtonUnselected();
            TextButtonSelected();
            CodeButtonUnselected();

            if (_phoneNumberUtil == null)
            {
                _phoneNumberUtil = PhoneNumberUtil.GetInstance();
            }

            // The formatter is created only once. After that it keeps whatever region
            // SetSelectedCountryCode last chose.
            if (_phoneNumberFormatter == null)
            {
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter("US");
            }
            CoparentEmailAddressEntry.Text = "";
            CoparentPhoneNumberEntry.Text = "";
            ShowEmailEntryErrorState(false);
        }

        /// <summary>
        /// Code mode leaves both entries and the error marking as they are and only changes which
        /// body and button are shown.
        /// </summary>
        private void CodeButtonTapped(object sender, EventArgs e)
        {
            EmailButtonUnselected();
            TextButtonUnselected();
            CodeButtonSelected();
        }
	}
}
