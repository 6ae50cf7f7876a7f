/*
 * Drives a six-box match-code screen in which each box holds one character, and TextChanged,
 * Focused and backspace handlers move focus so that typing fills the boxes left to right and
 * deleting walks back. When submit is pressed with every box non-blank, PerformVerification joins
 * the six texts, locks the boxes and sends the code to SignUpApiService.
 * HandleValidateMatchCodeResult then turns the result into a toast, a parent notification and a
 * tracking event, or into an error message. Two flags carry state between calls:
 * _verificationAttempted lets a later tap on the code field clear and unlock the boxes, and
 * _verificationLocked, set when the daily limit is hit, makes that tap do nothing. Most UI changes
 * on these paths are queued onto the main thread.
 */
using System;
using System.Text.RegularExpressions;
using JaltaRix.Interfaces;
using JaltaRix.Rebrand.Pages.Login.Matching;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.Signup.Requests;

namespace JaltaRix.Rebrand.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterMatchIdPage : BasePage
    {
        /// <summary>
        /// Picks which tracking event a successful match sends, and whether the guided step grid is
        /// shown.
        /// </summary>
        private bool _fromGuidedProcess;
        /// <summary>
        /// Told of a successful match through SetMatched(true); stays null when the page is built
        /// without a parent, and the notification is then skipped.
        /// </summary>
        private IMatchInterruptPage _parent;
        /// <summary>
        /// Set just before the server call, so it is already true even if that call throws. After
        /// that, tapping the code field clears and unlocks the boxes.
        /// </summary>
        private bool _verificationAttempted;
        /// <summary>
        /// Set only on DailyAttemptsExceeded, and never cleared on this page. From then on
        /// CodeField_Tapped returns at once, so the boxes stay read-only.
        /// </summary>
        private bool _verificationLocked;

        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor, not passed in.
        /// </summary>
        private readonly SignUpApiService _signUpApiService;

        public EnterMatchIdPage(bool fromGuidedProcess = false, IMatchInterruptPage parent = null) : base(true, true, false, false)
        {
            InitializeComponent();
            // The service is resolved before SetUpInput runs, and _fromGuidedProcess is assigned
            // before SetupPageUI reads it.
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            SetUpInput();
            _fromGuidedProcess = fromGuidedProcess;
            if(parent != null)
            {
                _parent = parent;
            }
            SetupPageUI(_fromGuidedProcess);
        }

        #region UI
        private void SetupPageUI(bool isFromGuided)
        {
            GuidedMatchStepGrid.IsVisible = isFromGuided;
        }

        private void SetUpInput()
        {
            // On Android the entries are made input-transparent, so touches pass to whatever lies
            // beneath them. Focus then moves only through the code-driven Focus calls. On any
            // platform other than Android or iOS, neither branch runs and the values from XAML
            // stay as they are.
            if (Device.RuntimePlatform == "Android")
            {
                FirstCodeEntry.InputTransparent = true;
                SecondCodeEntry.InputTransparent = true;
                ThirdCodeEntry.InputTransparent = true;
                FourthCodeEntry.InputTransparent = true;
                FifthCodeEntry.InputTransparent = true;
                SixthCodeEntry.InputTransparent = true;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                FirstCodeEntry.InputTransparent = false;
                SecondCodeEntry.InputTransparent = false;
                ThirdCodeEntry.InputTransparent = false;
                FourthCodeEntry.InputTransparent = false;
                FifthCodeEntry.InputTransparent = false;
                SixthCodeEntry.InputTransparent = false;
            }
        }

        private bool CodeEntriesAreValid()
        {
            // Short-circuits at the first blank box. For example, if the third box is empty, the
            // fourth to sixth are never checked.
            return EntryIsValid(FirstCodeEntry.Text) &&
                EntryIsValid(SecondCodeEntry.Text) &&
                EntryIsValid(ThirdCodeEntry.Text) && 
                EntryIsValid(FourthCodeEntry.Text) && 
                EntryIsValid(FifthCodeEntry.Text) && 
                EntryIsValid(SixthCodeEntry.Text);
        }

        private bool EntryIsValid(string value)
        {
            // IsNullOrWhiteSpace already covers null and empty, so a box holding only a space
            // counts as blank.
            return (!string.IsNullOrEmpty(value) && !string.IsNullOrWhiteSpace(value));
        }

        private void ValidateVerifyButton()
        {
            // Only called when a box goes from empty to filled, so the button's enabled state can
            // lag behind later deletions.
            ButtonSubmit.IsEnabled = CodeEntriesAreValid();
        }
        #endregion

        #region BEHAVIOR START

        private void ResetCodeEntryInputs()
        {
            try
            {
                // The try covers only queuing the work. The six assignments run later on the main
                // thread, outside this catch.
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
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void FocusVerificationCodeEntry()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(!FirstCodeEntry.IsFocused)
                    {
                        FirstCodeEntry.Focus();
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        ///  Set label text and visibility when error, invisible label when no error; called within each method as needed
        /// </summary>
        /// <param name="value">Value of error state</param>
        private void SetErrorState(bool value, string message = "")
        {
            // Queued to the main thread, so it can be called after the await in
            // PerformVerification.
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
                // Like ResetCodeEntryInputs, the try only wraps scheduling; the IsReadOnly changes
                // happen later on the UI thread.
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
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private void SetFailLockState()
        {
        }

        private async void SetMatchedSuccessState()
        {
            // Async void, so HandleValidateMatchCodeResult goes on to notify the parent and track
            // the event without waiting for the toast.
            await ToastBar.ShowAsync("Match successful", 3000, false, true, "");
        }
        #endregion

        #region EVENTS
        private void ButtonSubmit_Clicked(object sender, EventArgs e)
        {
            // Re-checks all six boxes because the button's enabled state may be stale.
            if (CodeEntriesAreValid())
            {
                PerformVerification();
            }
        }

        private async void ViewAccountDetails_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PushPageAsync(new MatchAccountPage(false, false), true, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region EVENTS: CODE ENTRIES
        private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Fires only when the box goes from empty to non-empty. Typing 7 into an empty first
            // box (old "", new "7") moves focus to the second box, but overwriting an existing
            // digit leaves focus where it is.
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                SecondCodeEntry.Focus();
                ValidateVerifyButton();
            }
        }

        private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                ThirdCodeEntry.Focus();
                ValidateVerifyButton();
            }
        }

        private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                FourthCodeEntry.Focus();
                ValidateVerifyButton();
            }
        }

        private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                FifthCodeEntry.Focus();
                ValidateVerifyButton();
            }
        }

        private void FifthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                SixthCodeEntry.Focus();
                ValidateVerifyButton();
            }
        }

        private void SixthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
            {
                // The last box has no next box, so focus moves to the submit button.
                ButtonSubmit.Focus();
                ValidateVerifyButton();
            }
        }

        private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            // Each Focused handler steers focus toward the first empty box. A filled box forwards
            // focus to the next one, and an empty box whose predecessor is also empty sends it
            // back.
            if (!string.IsNullOrEmpty(FirstCodeEntry.Text))
            {
                SecondCodeEntry.Focus();
            }
        }

        private void SecondCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                ThirdCodeEntry.Focus();
            }
            else if (string.IsNullOrEmpty(FirstCodeEntry.Text))
            {
                FirstCodeEntry.Focus();
            }
        }

        private void ThirdCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                FourthCodeEntry.Focus();
            }
            else if (string.IsNullOrEmpty(SecondCodeEntry.Text))
            {
                SecondCodeEntry.Focus();
            }
        }

        private void FourthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                FifthCodeEntry.Focus();
            }
            else if (string.IsNullOrEmpty(ThirdCodeEntry.Text))
            {
                ThirdCodeEntry.Focus();
            }
        }

        private void FifthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(FifthCodeEntry.Text))
            {
                SixthCodeEntry.Focus();
            }
            else if (string.IsNullOrEmpty(FourthCodeEntry.Text))
            {
                FourthCodeEntry.Focus();
            }
        }
        private void SixthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            // There is no box after the sixth, so a filled sixth box is cleared in place instead
            // of passing focus forward.
            if (!string.IsNullOrEmpty(SixthCodeEntry.Text))
            {
                SixthCodeEntry.Text = "";
            }
            else if (string.IsNullOrEmpty(FifthCodeEntry.Text))
            {
                FifthCodeEntry.Focus();
            }
        }
        /// <summary>
        /// Backspace always ends on the previous box. An empty box clears its predecessor, so one
        /// press deletes the last typed character; a filled box clears itself and moves back. The
        /// first box has no such handler.
        /// </summary>
        private void SecondCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SecondCodeEntry.Text))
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
            if (string.IsNullOrEmpty(ThirdCodeEntry.Text))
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
            if (string.IsNullOrEmpty(FourthCodeEntry.Text))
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
            if (string.IsNullOrEmpty(FifthCodeEntry.Text))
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
            // Only the empty case is handled: it clears the fifth box and focuses it.
            if (string.IsNullOrEmpty(SixthCodeEntry.Text))
            {
                FifthCodeEntry.Text = "";
                FifthCodeEntry.Focus();
            }
        }
        #endregion

        #region SERVER ACTION
        private async void PerformVerification()
        {
            try
            {
                // Concatenation treats a null Text as empty, so with all boxes blank the result is
                // "" and no request is made.
                string verificationCode = "";
                verificationCode += FirstCodeEntry.Text;
                verificationCode += SecondCodeEntry.Text;
                verificationCode += ThirdCodeEntry.Text;
                verificationCode += FourthCodeEntry.Text;
                verificationCode += FifthCodeEntry.Text;
                verificationCode += SixthCodeEntry.Text;
                if (!string.IsNullOrEmpty(verificationCode))
                {
                    // Spinner, hidden error, read-only boxes and the attempt flag are all set
                    // before awaiting the server.
                    ShowPopupLoadingSpinner("");
                    SetErrorState(false, "");
                    SetCodeInputReadOnly(true);
                    _verificationAttempted = true;
                    var result = await _signUpApiService.ValidateMatchCodeAsync(new ValidateMatchCodeRequest { MatchCode = verificationCode });
                    HandleValidateMatchCodeResult(result);
                }
            }
            catch (Exception ex)
            {
                // Only the spinner is cleared here. The boxes stay read-only until a tap on the
                // code field unlocks them, which works because _verificationAttempted was set
                // before the await.
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void HandleValidateMatchCodeResult(ALRITRA.Core.DTOs.ApiRequestResult<ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeResult, ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError> result)
        {
            // Runs after the await completes. The spinner is cleared before any branch, so it also
            // goes away when the result is an error.
            ClearPopupLoadingSpinner();
            if (result.Success)
            {
                // The boxes stay read-only after success, so the verified code cannot be edited.
                SetCodeInputReadOnly(true);
                SetMatchedSuccessState();
                if (_parent != null)
                {
                    _parent.SetMatched(true);
                }

                // The event name depends on the flow: the guided signup flow sends the signup
                // event, and any other entry sends the matching event.
                if (_fromGuidedProcess)
                {
                    _eventTrackingService.TrackSignupVerifyMatchId();
                }
                else
                {
                    _eventTrackingService.TrackMatchingVerifyMatchId();
                }
                return;
            }

            // Each error code maps to its own message. An error code not listed here leaves the
            // label hidden, as it was cleared before the request.
            if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.MatchCodeMissing)
            {
                SetErrorState(true, "Invalid Match ID. Please use your co-parent's Match ID.");
            }
            if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.InvalidMatchCode)
            {
                SetErrorState(true, "Invalid Match ID.");
            }
            if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.MatchCodeIdNotFound)
            {
                SetErrorState(true, "No match was found with this Match ID.");
            }
            if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.DailyAttemptsExceeded)
            {
                _verificationLocked = true;
                SetErrorState(true, "Match ID attempt limit for the day has been reached.");
                SetFailLockState();
            }
        }
        #endregion

        /// <summary>
        /// A tap after an attempt unlocks the boxes and empties them so a new code can be typed,
        /// and then focuses the first box. Once the daily limit has been hit, the tap does nothing.
        /// </summary>
        private void CodeField_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (_verificationLocked) return;
                if (_verificationAttempted)
                {
                    SetCodeInputReadOnly(false);
                    ResetCodeEntryInputs();
                }
                FocusVerificationCodeEntry();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void IconBackButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            // Back only removes this page; no result is passed to _parent.
            RemovePage();
        }

        private async void ButtonSignOut_Clicked(object sender, EventArgs e)
        {
            // Awaited inside an async void handler, so any exception from ExitApplicationAsync is
            // not caught here.
            await _mainNavigationService.ExitApplicationAsync();
        }
    }
}
