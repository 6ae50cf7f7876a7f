/*
 * Drives a popup where the user types a six-character Match ID, one character per entry box, and
 * checks it with the sign-up API. The TextChanged, Focused and OnBackspace handlers move focus
 * between the six boxes so input stays in order. The verify button joins the boxes into one token
 * and sends it; the result either marks the parent page matched and closes the popup, or shows an
 * error. _verificationAttempted and _verificationLocked carry state from a verification to
 * CodeField_Tapped, which decides whether the boxes are cleared and unlocked on the next tap.
 */
using System;
using Rg.Plugins.Popup.Services;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.String;

namespace JaltaRix.Rebrand.Pages.Login;
public partial class EnterMatchIdPopover : BaseBCPopupPage
{
    /// <summary>
    /// True when opened from the guided sign-up flow; chooses which tracking events the cancel and
    /// success paths record.
    /// </summary>
    private bool _fromGuidedProcess;
    /// <summary>
    /// Page told about a successful match; stays null when none is passed in.
    /// </summary>
    private IMatchInterruptPage _parent;
    /// <summary>
    /// Set once a request starts, so the next tap on the code field unlocks and clears the
    /// read-only boxes before refocusing.
    /// </summary>
    private bool _verificationAttempted;
    /// <summary>
    /// Set on TooManyAttempts; from then on CodeField_Tapped ignores taps for the life of this
    /// popup.
    /// </summary>
    private bool _verificationLocked;
    private readonly SignUpApiService _signUpApiService;

    public EnterMatchIdPopover(bool fromGuidedProcess = false, IMatchInterruptPage parent = null)
    {
        InitializeComponent();
        _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
        SetUpInput();
        // When parent is null the early return below leaves _parent null, which
        // HandleValidateMatchCodeResult checks before calling SetMatched.
        _fromGuidedProcess = fromGuidedProcess;
        if (parent == null)
            return;
        _parent = parent;
    }

    /// <summary>
    /// On Android the six entries are made input-transparent, so touches pass through them to the
    /// elements behind. On iOS they take touches directly, and other platforms keep their XAML
    /// setting.
    /// </summary>
    private void SetUpInput()
    {
        if (Device.RuntimePlatform == Device.Android)
        {
            FirstCodeEntry.InputTransparent  = true;
            SecondCodeEntry.InputTransparent = true;
            ThirdCodeEntry.InputTransparent  = true;
            FourthCodeEntry.InputTransparent = true;
            FifthCodeEntry.InputTransparent  = true;
            SixthCodeEntry.InputTransparent  = true;
        }
        else if (Device.RuntimePlatform == Device.iOS)
        {
            FirstCodeEntry.InputTransparent  = false;
            SecondCodeEntry.InputTransparent = false;
            ThirdCodeEntry.InputTransparent  = false;
            FourthCodeEntry.InputTransparent = false;
            FifthCodeEntry.InputTransparent  = false;
            SixthCodeEntry.InputTransparent  = false;
        }
    }

    private void VerifyButton_Clicked(object sender, EventArgs e)
    {
        // The request is sent only if all six boxes hold a non-blank value.
        if (CodeEntriesAreValid())
            PerformVerification();
    }
    private async void CloseAsync() => await ClosePopup();

    private bool CodeEntriesAreValid()
    {
        return EntryIsValid(FirstCodeEntry.Text) && 
               EntryIsValid(SecondCodeEntry.Text) && 
               EntryIsValid(ThirdCodeEntry.Text) && 
               EntryIsValid(FourthCodeEntry.Text) && 
               EntryIsValid(FifthCodeEntry.Text) && 
               EntryIsValid(SixthCodeEntry.Text);
    }

    private bool EntryIsValid(string value)
    {
        // A box fails if it is null, empty or whitespace only: " " fails, "7" passes.
        return !IsNullOrEmpty(value) && !IsNullOrWhiteSpace(value);
    }

    /// <summary>
    /// Called only from the TextChanged handlers, when a box goes from empty to filled.
    /// </summary>
    private void ValidateVerifyButton()
    {
        VerifyButton.IsEnabled = CodeEntriesAreValid();
    }

    private void ResetCodeEntryInputs()
    {
        try
        {
            // The text updates are queued to the UI thread, so they apply after this method
            // returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                FirstCodeEntry.Text = "";
                SecondCodeEntry.Text = "";
                ThirdCodeEntry.Text = "";
                FourthCodeEntry.Text = "";
                FifthCodeEntry.Text = "";
                SixthCodeEntry.Text = "";
            });
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    private void FocusVerificationCodeEntry()
    {
        try
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Focusing the first box runs FirstCodeEntry_Focused, which moves on to the second
                // box if the first still holds text.
                if (!FirstCodeEntry.IsFocused)
                    FirstCodeEntry.Focus();
            });
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    /// <summary>
    /// Passing false with the default empty message hides the label and clears its text.
    /// </summary>
    private void SetErrorState(bool value, string message = "")
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            VerificationCodeErrorLabel.Text = message;
            VerificationCodeErrorLabel.IsVisible = value;
        });
    }

    private void SetCodeInputReadOnly(bool value)
    {
        try
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FirstCodeEntry.IsReadOnly = value;
                SecondCodeEntry.IsReadOnly = value;
                ThirdCodeEntry.IsReadOnly = value;
                FourthCodeEntry.IsReadOnly = value;
                FifthCodeEntry.IsReadOnly = value;
                SixthCodeEntry.IsReadOnly = value;
            });
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    /// <summary>
    /// Leaves Close as the only visible action after the attempt limit is reached.
    /// </summary>
    private void SetFailLockState()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            VerifyButton.IsVisible = false;
            CloseButton.IsVisible = true;
            ContinueButton.IsVisible = false;
        });
    }

    private void SetMatchedSuccessState()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            VerifyButton.IsVisible = false;
            CloseButton.IsVisible = false;
            ContinueButton.IsVisible = true;
            LabelMatchSuccessful.IsVisible = true;
        });
    }

    private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
    {
        try
        {
            // The skip event is recorded only for the guided flow; the popup is dismissed in both
            // cases.
            if (_fromGuidedProcess)
                _eventTrackingService.TrackSignupSkipMatchId();
            await PopupNavigation.Instance.PopAsync();
        }
        catch (Exception exception)
        {
            RaygunHelper.SendInBackground(exception);
        }
    }

    private async void ContinueButton_Clicked(object sender, EventArgs e)
    {
        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
    }

    private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Reacts only when a box goes from empty to non-empty. Replacing or clearing text does not
        // move focus or re-check the button. Example: "" to "4" focuses the second box.
        if (IsNullOrEmpty(e.OldTextValue) && !IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
        {
            SecondCodeEntry.Focus();
            ValidateVerifyButton();
        }
    }

    private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (IsNullOrEmpty(e.OldTextValue) && !IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
        {
            ThirdCodeEntry.Focus();
            ValidateVerifyButton();
        }
    }

    private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (IsNullOrEmpty(e.OldTextValue) && !IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
        {
            FourthCodeEntry.Focus();
            ValidateVerifyButton();
        }
    }

    private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (IsNullOrEmpty(e.OldTextValue) && !IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
        {
            FifthCodeEntry.Focus();
            ValidateVerifyButton();
        }
    }

    private void FifthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (IsNullOrEmpty(e.OldTextValue) && !IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
        {
            SixthCodeEntry.Focus();
            ValidateVerifyButton();
        }
    }

    private void SixthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (IsNullOrEmpty(e.OldTextValue) && !IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
        {
            // The last box drops focus instead of moving on, which ends the sequence.
            SixthCodeEntry.Unfocus();
            ValidateVerifyButton();
        }
    }

    private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
    {
        // Each Focused handler steers focus. A box that already has text passes focus forward, and
        // an empty box whose left neighbour is also empty passes it back. The first box has no
        // left neighbour, so it only moves forward.
        if (!IsNullOrEmpty(FirstCodeEntry.Text))
            SecondCodeEntry.Focus();
    }

    private void SecondCodeEntry_Focused(object sender, FocusEventArgs e)
    {
        // Example: tapping the second box while the first is empty moves focus to the first. Calls
        // can chain; tapping the fourth box with boxes two and three empty moves back to the
        // third, then the second.
        if (!IsNullOrEmpty(SecondCodeEntry.Text))
            ThirdCodeEntry.Focus();
        else if(IsNullOrEmpty(FirstCodeEntry.Text))
            FirstCodeEntry.Focus();
        
    }

    private void ThirdCodeEntry_Focused(object sender, FocusEventArgs e)
    {
        if (!IsNullOrEmpty(ThirdCodeEntry.Text))
            FourthCodeEntry.Focus();
        else if (IsNullOrEmpty(SecondCodeEntry.Text))
            SecondCodeEntry.Focus();
    }

    private void FourthCodeEntry_Focused(object sender, FocusEventArgs e)
    {
        if (!IsNullOrEmpty(FourthCodeEntry.Text))
            FifthCodeEntry.Focus();
        else if (IsNullOrEmpty(ThirdCodeEntry.Text))
            ThirdCodeEntry.Focus();
    }

    private void FifthCodeEntry_Focused(object sender, FocusEventArgs e)
    {
        if (!IsNullOrEmpty(FifthCodeEntry.Text))
            SixthCodeEntry.Focus();
        else if (IsNullOrEmpty(FourthCodeEntry.Text))
            FourthCodeEntry.Focus();
    }

    private void SixthCodeEntry_Focused(object sender, FocusEventArgs e)
    {
        // A filled last box is cleared instead of moved past, so its character can be typed again.
        if (!IsNullOrEmpty(SixthCodeEntry.Text))
            SixthCodeEntry.Text = "";
        else if (IsNullOrEmpty(FifthCodeEntry.Text))
            FifthCodeEntry.Focus();
    }

    private void SecondCodeEntry_OnBackspace(object sender, EventArgs e)
    {
        // An empty box clears and focuses the previous box, so one backspace both steps back and
        // deletes. A filled box clears itself and focuses the previous box.
        if (IsNullOrEmpty(SecondCodeEntry.Text))
        {
            FirstCodeEntry.Text = "";
            FirstCodeEntry.Focus();
        }
        else
        {
            SecondCodeEntry.Text = "";
            FirstCodeEntry.Focus();
        }
    }

    private void ThirdCodeEntry_OnBackspace(object sender, EventArgs e)
    {
        if (IsNullOrEmpty(ThirdCodeEntry.Text))
        {
            SecondCodeEntry.Text = "";
            SecondCodeEntry.Focus();
        }
        else
        {
            ThirdCodeEntry.Text = "";
            SecondCodeEntry.Focus();
        }
    }

    private void FourthCodeEntry_OnBackspace(object sender, EventArgs e)
    {
        if (IsNullOrEmpty(FourthCodeEntry.Text))
        {
            ThirdCodeEntry.Text = "";
            ThirdCodeEntry.Focus();
        }
        else
        {
            FourthCodeEntry.Text = "";
            ThirdCodeEntry.Focus();
        }
    }

    private void FifthCodeEntry_OnBackspace(object sender, EventArgs e)
    {
        if (IsNullOrEmpty(FifthCodeEntry.Text))
        {
            FourthCodeEntry.Text = "";
            FourthCodeEntry.Focus();
        }
        else
        {
            FifthCodeEntry.Text = "";
            FourthCodeEntry.Focus();
        }
    }

    private void SixthCodeEntry_OnBackspace(object sender, EventArgs e)
    {
        // Only the empty case is handled here; a filled last box is not cleared by this handler.
        if (IsNullOrEmpty(SixthCodeEntry.Text))
        {
            FifthCodeEntry.Text = "";
            FifthCodeEntry.Focus();
        }
    }

    private async void PerformVerification()
    {
        try
        {
            // The boxes are joined in order: "1","2","3","4","5","6" gives "123456".
            var token = "";
            token += FirstCodeEntry.Text;
            token += SecondCodeEntry.Text;
            token += ThirdCodeEntry.Text;
            token += FourthCodeEntry.Text;
            token += FifthCodeEntry.Text;
            token += SixthCodeEntry.Text;
            if (!IsNullOrEmpty(token))
            {
                ShowPopupLoadingSpinner();
                SetErrorState(false, "");
                // The boxes stay read-only after the request, whatever the outcome, until
                // CodeField_Tapped unlocks them.
                SetCodeInputReadOnly(true);
                _verificationAttempted = true;

                var request = new ValidateMatchCodeRequest
                {
                    MatchCode = token
                };
                // HandleValidateMatchCodeResult is not awaited, so its closing of the popup and
                // any error display run on their own.
                var result = await _signUpApiService.ValidateMatchCodeAsync(request);
                HandleValidateMatchCodeResult(result);
            }
        }
        catch (Exception ex)
        {
            // An exception from the request or from building it hides the spinner and shows a
            // generic message. If _verificationAttempted was already set, the next tap still
            // resets the boxes.
            RaygunHelper.SendInBackground(ex);
            ClearPopupLoadingSpinner();
            SetErrorState(true, "Unable to verify Match ID. Please try again.");
        }
    }

    private async void HandleValidateMatchCodeResult(ApiRequestResult<ValidateMatchCodeResult, ValidateMatchCodeError> result)
    {
        ClearPopupLoadingSpinner();
        if (result.Success)
        {
            // On success the parent is marked matched, and a tracking event is recorded for either
            // the sign-up or the matching flow. Then the popup closes.
            SetCodeInputReadOnly(true);

            if (_parent != null)
                _parent.SetMatched(true);
            
            if (_fromGuidedProcess)
                _eventTrackingService.TrackSignupVerifyMatchId();
            else
                _eventTrackingService.TrackMatchingVerifyMatchId();
            await ClosePopup();
        }
        else
        {
            // Each known error code sets its own message. A code not listed leaves the error label
            // as hidden by PerformVerification.
            if (result.ErrorCode == ValidateMatchCodeError.InvalidFormat)
                SetErrorState(true, "Invalid Match ID. Please use your co-parent's Match ID.");
            if (result.ErrorCode == ValidateMatchCodeError.NoCodeProvided)
                SetErrorState(true, "Invalid Match ID.");
            if (result.ErrorCode == ValidateMatchCodeError.UnknownCode)
                SetErrorState(true, "No match was found with this Match ID.");
            if (result.ErrorCode == ValidateMatchCodeError.TooManyAttempts)
            {
                // Locking also hides the verify and continue buttons through SetFailLockState.
                _verificationLocked = true;
                SetErrorState(true, "Match ID attempt limit for the day has been reached.");
                SetFailLockState();
            }
        }
    }

    private void CodeField_Tapped(object sender, EventArgs e)
    {
        try
        {
            if (_verificationLocked)
                return;
            // After any attempt, read-only is lifted before the boxes are cleared, so the user can
            // type straight after focus moves to the first box.
            if (_verificationAttempted)
            {
                SetCodeInputReadOnly(false);
                ResetCodeEntryInputs();
            }
            FocusVerificationCodeEntry();
        }
        catch (Exception exception)
        {
            RaygunHelper.SendInBackground(exception);
        }
    }
}
