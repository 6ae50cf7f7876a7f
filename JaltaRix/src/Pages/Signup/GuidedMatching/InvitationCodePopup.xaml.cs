/*
 * Shows a popup where the user types a match code into six entry boxes, one character per box,
 * sends it to the sign-up API for validation and shows the outcome. The constructor picks the
 * starting layout. In the guided flow a prompt appears first and the input layout opens from
 * UseInviteCodeButton_Clicked; otherwise the input layout shows straight away. TextChanged,
 * Focused and OnBackspace handlers chain the boxes so the caret moves to the next or previous box,
 * and filling the sixth box starts PerformVerification, whose result goes to
 * HandleValidateMatchCodeResult. Two flags shared with CodeField_Tapped decide whether a later tap
 * clears and reopens the boxes or is ignored. UI changes are posted to the main thread.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Services.Api;
using JaltaRix.Interfaces;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using ALRITRA.Core.DTOs;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Device = Xamarin.Forms.Device;
using JaltaRix.Controls.Pages;
using ALRITRA.Core.DTOs.Signup.Requests;

namespace JaltaRix.Pages.Signup.GuidedMatching
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InvitationCodePopup : BasePopupPage
	{
		/// <summary>
		/// Fixed at construction. It picks the starting layout, decides whether appearing focuses
		/// the first box, makes Cancel track a skip event, and chooses which verify event is
		/// tracked on success.
		/// </summary>
		private bool _fromGuidedProcess;
		/// <summary>
		/// Optional. On a successful match it is told SetMatched(true), and it stays null when no
		/// parent is passed.
		/// </summary>
		private IMatchInterruptPage _parent;

		/// <summary>
		/// Set once a non-empty code has been sent and never cleared here. From then on, each tap
		/// on the code field empties and unlocks all six boxes before refocusing.
		/// </summary>
		private bool _verificationAttempted;
		/// <summary>
		/// Set only when the server reports the daily attempt limit. After that CodeField_Tapped
		/// returns at once, so the read-only boxes can no longer be reopened in this popup.
		/// </summary>
		private bool _verificationLocked;

		private readonly SignUpApiService _signUpApiService;

		public InvitationCodePopup(bool fromGuidedProcess = false, IMatchInterruptPage parent = null)
		{
			InitializeComponent();

			// GetService<T> returns null if the service is not registered. The call in
			// PerformVerification would then throw, and its catch block would absorb the error.
			_signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
			SetUpInput();

			_fromGuidedProcess = fromGuidedProcess;

			if(_fromGuidedProcess)
			{
				PromptLayout.IsVisible = true;
				UseInviteCodeLayout.IsVisible = false;
			}
			else
			{
				PromptLayout.IsVisible = false;
				UseInviteCodeLayout.IsVisible = true;
			}
			
			if(parent != null)
			{
				_parent = parent;
			}
		}

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				// In the guided flow the input layout is still hidden at this point, so focus
				// waits until the user chooses to use a code.
				if(!_fromGuidedProcess)
				{
					FocusVerificationCodeEntry();
				}	
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void SetUpInput()
		{
			// On Android the boxes ignore touch, so taps pass through to what lies beneath them,
			// and focus moves only from code. On iOS the boxes take touches directly, and other
			// platforms keep the XAML value.
			if (Device.RuntimePlatform == Device.Android)
			{
				FirstCodeEntry.InputTransparent = true;
				SecondCodeEntry.InputTransparent = true;
				ThirdCodeEntry.InputTransparent = true;
				FourthCodeEntry.InputTransparent = true;
				FifthCodeEntry.InputTransparent = true;
				SixthCodeEntry.InputTransparent = true;
			}
			else if (Device.RuntimePlatform == Device.iOS)
			{
				FirstCodeEntry.InputTransparent = false;
				SecondCodeEntry.InputTransparent = false;
				ThirdCodeEntry.InputTransparent = false;
				FourthCodeEntry.InputTransparent = false;
				FifthCodeEntry.InputTransparent = false;
				SixthCodeEntry.InputTransparent = false;
			}
		}

		private void ResetCodeEntryInputs()
		{
			try
			{
				// Clearing fires each box's TextChanged with empty new text. The auto-advance
				// handlers skip that case, so focus does not jump.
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

		/// <summary>
		/// Passing false only hides the spinner and the check image and leaves the message label
		/// untouched.
		/// </summary>
		private void SetIndicatorStatus(bool verified)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				if (verified)
				{
					VerificationCodeErrorLabel.TextColor = Color.White;
					VerificationCodeErrorLabel.Text = "Congratulations, you have been matched with your co-parent!";
					ShowCheckingStatusIndicator(false);
					StatusIndicator.IsVisible = true;
					StatusIndicator.Source = "v_check.png";
				}
				else
				{
					ShowCheckingStatusIndicator(false);
					StatusIndicator.IsVisible = false;
				}
			});
		}

		/// <summary>
		/// Unlike HideVerificationStatus, this also hides the message label, so restarting entry
		/// clears an old error or success message as well.
		/// </summary>
		private void HideVerificationSuccessStatus()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					VerificationCodeErrorLabel.IsVisible = false;
					ShowCheckingStatusIndicator(false);
					StatusIndicator.IsVisible = false;
				});
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void HideVerificationStatus()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				ShowCheckingStatusIndicator(false);
				StatusIndicator.IsVisible = false;
			});
		}
		
		/// <summary>
		/// Only the first box is targeted. Its Focused handler and the handlers after it then pass
		/// focus forward past filled boxes, so with boxes one to three filled the caret ends in box
		/// four.
		/// </summary>
		private void FocusVerificationCodeEntry()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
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

		/// <summary>
		/// Visibility and animation are switched together, so a hidden spinner does not keep
		/// running.
		/// </summary>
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

		/// <summary>
		/// With value false the message argument is ignored and the label is emptied and hidden.
		/// </summary>
		private void SetErrorState(bool value, string message = "")
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				if (value)
				{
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

		/// <summary>
		/// The button keeps its Clicked handler, so after relabelling it still closes the popup
		/// through CancelButton_OnClickedAsync.
		/// </summary>
		private void SetFailLockState()
		{
			Device.BeginInvokeOnMainThread(() => 
			{
				CancelButton.Text = "Continue";
			});
		}

		/// <summary>
		/// Swaps Cancel for Continue. ContinueButton_Clicked only pops the popup, with no tracking.
		/// </summary>
		private void SetMatchedSuccessState()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				CancelButton.IsVisible = false;
				ContinueButton.IsVisible = true;
			});
		}

		private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
		{
			try
			{
				if(_fromGuidedProcess)
				{
					_eventTrackingService.TrackSignupSkipMatchId();
				}

				await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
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
				// Bottom padding follows the iOS system inset plus 20: an inset of 34 gives 54,
				// with 20 on each side and 0 on top.
				if (Device.RuntimePlatform == Device.iOS && e.PropertyName == "SystemPadding")
				{
					UseInviteCodeLayout.Padding = new Thickness(20, 0, 20, SystemPadding.Bottom + 20);
				}
			}
			catch(Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}
		
		private void UseInviteCodeButton_Clicked(object sender, EventArgs e)
		{
			PromptLayout.IsVisible = false;
			UseInviteCodeLayout.IsVisible = true;

			FocusVerificationCodeEntry();

			_eventTrackingService.TrackSignupUseMatchId();
		}

		private async void ContinueButton_Clicked(object sender, EventArgs e)
		{
			await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
		}

		private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Focus advances only when a box goes from empty to filled. Clearing a box or editing
			// a box that already holds a character leaves focus where it is.
			if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
			{
				SecondCodeEntry.Focus();
			}
		}

		private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
			{
				ThirdCodeEntry.Focus();
			}
		}

		private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
			{
				FourthCodeEntry.Focus();
			}
		}

		private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
			{
				FifthCodeEntry.Focus();
			}
		}

		private void FifthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
			{
				SixthCodeEntry.Focus();
			}
		}

		private void SixthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Filling the last box is the only trigger for verification. Earlier boxes may still
			// be empty, in which case a shorter code is sent.
			if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 1)
			{
				SixthCodeEntry.Unfocus();
				PerformVerification();
			}
		}

		private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
		{
			if (!string.IsNullOrEmpty(FirstCodeEntry.Text))
			{
				SecondCodeEntry.Focus();
			}
		}

		/// <summary>
		/// Each Focused handler sends focus forward when its own box is filled and back when the
		/// previous box is empty. With only box one filled, focusing box three moves to box two,
		/// and box two keeps focus because box one holds text.
		/// </summary>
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
			// Focusing a filled last box empties it. Typing again then changes it from empty to
			// filled, which triggers a new verification.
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
		/// When the current box is empty, backspace clears the previous box and moves there.
		/// Otherwise it clears the current box and also moves back. Either way the caret ends one
		/// box earlier.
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
			// Acts only when the last box is already empty. A filled last box is left unchanged by
			// this handler.
			if (string.IsNullOrEmpty(SixthCodeEntry.Text))
			{
				FifthCodeEntry.Text = "";
				FifthCodeEntry.Focus();
			}
		}
		
		private async void PerformVerification()
		{
			try
			{
				// Boxes are joined in display order, and a null Text adds nothing to the string.
				var enteredCode = "";
				enteredCode += FirstCodeEntry.Text;
				enteredCode += SecondCodeEntry.Text;
				enteredCode += ThirdCodeEntry.Text;
				enteredCode += FourthCodeEntry.Text;
				enteredCode += FifthCodeEntry.Text;
				enteredCode += SixthCodeEntry.Text;

				if (!string.IsNullOrEmpty(enteredCode))
				{
					// The boxes are locked before the await, so the code cannot change while the
					// request is pending. They stay locked after any outcome until a tap resets
					// them.
					ShowCheckingStatusIndicator(true);
					SetCodeInputReadOnly(true);

					_verificationAttempted = true;

					var request = new ValidateMatchCodeRequest
					{
						MatchCode = enteredCode
					};

					// If this throws, the catch block reports the error, and the spinner and
					// read-only boxes stay as they are until the next tap on the code field.
					var result = await _signUpApiService.ValidateMatchCodeAsync(request);

					HandleValidateMatchCodeResult(result);
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Success shows the congratulation and check, swaps in Continue, notifies the parent and
		/// tracks an event according to the flow. A failure maps the error code to a message, and
		/// any other error code shows no message.
		/// </summary>
		private void HandleValidateMatchCodeResult(ALRITRA.Core.DTOs.ApiRequestResult<ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeResult, ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError> result)
		{
			ShowCheckingStatusIndicator(false);

			if (result.Success)
			{
				SetIndicatorStatus(true);

				SetCodeInputReadOnly(true);

				SetMatchedSuccessState();

				if(_parent != null)
				{
					_parent.SetMatched(true);
				}

				if(_fromGuidedProcess)
				{
					_eventTrackingService.TrackSignupVerifyMatchId();
				}
				else
				{
					_eventTrackingService.TrackMatchingVerifyMatchId();
				}
		
			}
			else
			{
				// The checks are separate ifs, but one ErrorCode value can match at most one of
				// them.
				if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.MatchStatusLocked)
				{
					SetErrorState(true, "Invalid Match ID. Please use your co-parent's Match ID.");
				}

				if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.CodeNotFound)
				{
					SetErrorState(true, "Invalid Match ID.");
				}

				if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.MatchNotFound)
				{
					SetErrorState(true, "No match was found with this Match ID.");
				}

				// This is the only error that sets the lock flag and relabels Cancel.
				if (result.ErrorCode == ALRITRA.Core.DTOs.Signup.Results.ValidateMatchCodeError.AttemptReachedDay)
				{
					_verificationLocked = true;
					SetErrorState(true, "Match ID attempt limit for the day has been reached.");
					SetFailLockState();
				}
			}
		}

		/// <summary>
		/// Before any attempt a tap only refocuses and keeps the typed characters, and the focus
		/// chain then lands on the first empty box. After an attempt it first empties and unlocks
		/// the boxes. When locked it does nothing.
		/// </summary>
		private void CodeField_Tapped(object sender, EventArgs e)
		{
			try
			{
				if (_verificationLocked)
				{
					return;
				}

				if (_verificationAttempted)
				{
					SetCodeInputReadOnly(false);
					ResetCodeEntryInputs();
				}


				HideVerificationSuccessStatus();
				FocusVerificationCodeEntry();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}
	}
}
