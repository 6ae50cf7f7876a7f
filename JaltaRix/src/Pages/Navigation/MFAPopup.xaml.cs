/*
 * A Xamarin.Forms popup that collects a six-digit SMS code, with one single-character entry per
 * digit. Text-changed, focus and backspace handlers move the cursor between the six entries, so
 * typing fills them left to right and deleting walks back. Continue joins the entries into
 * MfaSmsCode, locks the inputs and closes the popup, and Cancel sets IsCancelled and closes it.
 * Tapping the code field after an attempt unlocks and clears the entries. Most UI updates are
 * queued on the main thread, and exceptions go to RaygunHelper without being rethrown.
 */
using System;
using System.ComponentModel;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System.Text;
using ALRITRA.Core.Helpers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MFAPopup : PopupPage
    {
        #region Fields

        /// <summary>
        /// Set by PerformVerification and never cleared here, so every later tap on the code field
        /// also unlocks and empties the entries.
        /// </summary>
        private bool _verificationAttempted = false;
        
        #endregion

        #region Properties

        public bool ShouldUseBiometricLogin { get; set; } = false;

        public int LoginLogId { get; set; }
        /// <summary>
        /// Holds the joined entry text. Only PerformVerification sets it, and only when at least
        /// one entry holds text.
        /// </summary>
        public string MfaSmsCode { get; set; }
        /// <summary>
        /// Set by the Cancel button and reset to false each time the popup appears, so a reshown
        /// instance does not carry an earlier cancel.
        /// </summary>
        public bool IsCancelled { get; set; } = false;

        #endregion

        #region Constructors

        public MFAPopup(string phoneNumber)
        {
            InitializeComponent();
            // Runs before the phone-number check, so the entries get their platform input mode
            // even when no number is given.
            SetUpInput();

            // With a null or empty number the description label keeps the text it was given in the
            // markup.
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }

            var redactedPhoneNumber = PhoneNumberHelper.FormatNorthAmericanNumberToMfaRedacted(phoneNumber);
            PageDescriptionLabel.Text = $"We have texted a unique 6-digit code to " + redactedPhoneNumber + ".";
        }

        #endregion

        #region Events

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsCancelled = false;
                FirstCodeEntry.Focus();

                // On Android the second entry is focused and then the first, so the first entry
                // ends up focused. That in turn runs FirstCodeEntry_Focused, which passes focus on
                // if the first entry already holds a digit.
                if (Device.RuntimePlatform == "Android")
                {
                    SecondCodeEntry.Focus();
                    FirstCodeEntry.Focus();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Private functions

        private void SetUpInput()
        {
            // Only iOS and Android are handled. On any other platform the entries keep their
            // markup setting. On Android the entries are input-transparent, so taps pass through
            // them to whatever lies beneath rather than focusing an entry directly.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    FirstCodeEntry.InputTransparent = false;
                    SecondCodeEntry.InputTransparent = false;
                    ThirdCodeEntry.InputTransparent = false;
                    FourthCodeEntry.InputTransparent = false;
                    FifthCodeEntry.InputTransparent = false;
                    SixthCodeEntry.InputTransparent = false;
                    break;
                case Device.Android:
                    FirstCodeEntry.InputTransparent = true;
                    SecondCodeEntry.InputTransparent = true;
                    ThirdCodeEntry.InputTransparent = true;
                    FourthCodeEntry.InputTransparent = true;
                    FifthCodeEntry.InputTransparent = true;
                    SixthCodeEntry.InputTransparent = true;
                    break;
            }
        }

        private void ResetCodeEntryInputs()
        {
            try
            {
                // Each helper below queues its UI change with BeginInvokeOnMainThread, so it can
                // be called from any thread. The try/catch only covers queuing, not errors raised
                // later inside the queued action.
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

        private void HideVerificationSuccessStatus()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    VerificationCodeErrorLabel.IsVisible = false;
                    // This call queues its own main-thread action, so the activity indicator stops
                    // one step after the error label is hidden.
                    ShowCheckingStatusIndicator(false);
                    StatusIndicator.IsVisible = false;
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
                    // Skips the call when the entry is already focused, which avoids a second run
                    // of FirstCodeEntry_Focused.
                    if (!FirstCodeEntry.IsFocused)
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

        private void ShowCheckingStatusIndicator(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CheckingCodeIndicator.IsVisible = value;
                    CheckingCodeIndicator.IsRunning = value;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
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
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Controls events

        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                 // The flag is set before the pop so it is already true by the time the popup is
                 // closed.
                 IsCancelled = true;
                 await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                 RaygunHelper.SendInBackground(ex);
            }
        }

        private void PopupPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only iOS adjusts the layout for system padding. On other platforms the layout
                // keeps its markup padding.
                if (Device.RuntimePlatform != Device.iOS)
                {
                    return;
                }

                if (e.PropertyName == "SystemPadding")
                {
                    // Keeps a 20-unit margin above the bottom system inset. For example, a bottom
                    // inset of 34 gives padding (20, 0, 20, 54).
                    CodeInputLayout.Padding = new Thickness(20, 0, 20, SystemPadding.Bottom + 20);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // The popup closes whether or not PerformVerification stored a code. With all entries
            // empty, MfaSmsCode keeps its previous value.
            PerformVerification();
            await PopupNavigation.Instance.PopAsync();
        }

        private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Acts only when an entry goes from empty to non-empty. Typing "4" into an empty first
            // entry moves focus on, but replacing "4" with "5" does not, because the old text was
            // not empty. The five handlers below follow the same pattern, each moving to the next
            // entry.
            if (!string.IsNullOrEmpty(e.OldTextValue) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            if (e.NewTextValue.Length >= 1)
            {
                SecondCodeEntry.Focus();
            }
        }
        
        private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            if (e.NewTextValue.Length >= 1)
            {
                ThirdCodeEntry.Focus();
            }
        }
        
        private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            if (e.NewTextValue.Length >= 1)
            {
                FourthCodeEntry.Focus();
            }
        }
        
        private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            if (e.NewTextValue.Length >= 1)
            {
                FifthCodeEntry.Focus();
            }
        }
        
        private void FifthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            if (e.NewTextValue.Length >= 1)
            {
                SixthCodeEntry.Focus();
            }
        }
        
        private void SixthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.OldTextValue) || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            if (e.NewTextValue.Length >= 1)
            {
                // The last entry has no successor, so filling it just drops focus.
                SixthCodeEntry.Unfocus();
            }
        }

        /// <summary>
        /// The focus handlers keep the cursor on the first empty slot. A filled entry passes focus
        /// forward, and an empty entry whose predecessor is also empty passes it back. For example,
        /// with the first three entries filled, focusing the first moves to the second, then the
        /// third, then the fourth, which is empty with a filled predecessor, so the cursor stays
        /// there.
        /// </summary>
        private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
        {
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
            // Focusing a filled last entry clears it instead of moving on, so the final digit can
            // be retyped.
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
        /// When the current entry is already empty, backspace clears the previous entry and moves
        /// there. Otherwise it clears the current entry and moves back one slot, leaving the
        /// previous digit intact. The handlers for the third to fifth entries follow the same
        /// pattern.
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

        /// <summary>
        /// Only the empty case is handled here, so backspace on a filled last entry leaves its
        /// digit in place.
        /// </summary>
        private void SixthCodeEntry_OnBackspace(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SixthCodeEntry.Text))
            {
                FifthCodeEntry.Text = "";
                FifthCodeEntry.Focus();
            }
        }

        private void PerformVerification()
        {
            // Appending a null Text adds nothing, so empty entries simply drop out. The length is
            // not checked: entries holding "1", "2", "3" with the other three empty give "123".
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(FirstCodeEntry.Text);
            stringBuilder.Append(SecondCodeEntry.Text);
            stringBuilder.Append(ThirdCodeEntry.Text);
            stringBuilder.Append(FourthCodeEntry.Text);
            stringBuilder.Append(FifthCodeEntry.Text);
            stringBuilder.Append(SixthCodeEntry.Text);

            var mockVerificationCode = stringBuilder.ToString();

            // Returns before any state changes, so with all entries empty nothing is stored,
            // locked or flagged.
            if (string.IsNullOrEmpty(mockVerificationCode))
            {
                return;
            }

            MfaSmsCode = mockVerificationCode;
            // The indicator and read-only lock stay in place until CodeField_Tapped undoes them.
            ShowCheckingStatusIndicator(true);
            SetCodeInputReadOnly(true);
            _verificationAttempted = true;
        }

        private void CodeField_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The lock and clear are only queued after an attempt, so on a first tap the
                // entries keep any digits already typed.
                if (_verificationAttempted)
                {
                    SetCodeInputReadOnly(false);
                    ResetCodeEntryInputs();
                }

                // These actions are queued after the clearing above, so by the time focus is moved
                // the entries are already empty and FirstCodeEntry_Focused keeps the cursor on the
                // first entry.
                HideVerificationSuccessStatus();
                FocusVerificationCodeEntry();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
    }
}
