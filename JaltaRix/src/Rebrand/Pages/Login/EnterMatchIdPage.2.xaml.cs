/*
 * Drives a six-box code entry screen whose boxes and frames are declared in the page's markup.
 * Typing into a box moves focus to the next box, and text in the sixth box enables the submit
 * button. A backspace reported on boxes two to six moves focus back one box. When a box gains
 * focus, its frame's border is recoloured from an application resource. The back, submit and
 * sign-out handlers each pop this page off the navigation stack.
 */
using System;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using AutoMapper;
using PhoneNumbers;
using Rg.Plugins.Popup.Services;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Resx;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Login
{
    public partial class EnterMatchIdPage
    {
        public EnterMatchIdPage()
        {
            // InitializeComponent builds the controls declared in the markup, so the handlers
            // below can reach the boxes and frames only after it has run.
            InitializeComponent();
        }

        private async void IconBackButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private async void ButtonSubmit_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private async void ButtonSignOut_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Tapping the code area gives focus to CodeInputBody rather than to any one of the six
        /// boxes.
        /// </summary>
        private void CodeField_Tapped(object sender, EventArgs e)
        {
            CodeInputBody.Focus();
        }

        /// <summary>
        /// Any change that leaves at least one character moves focus on. For example, typing "7"
        /// gives length 1, so focus jumps to the second box. A change that empties the box leaves
        /// focus where it is.
        /// </summary>
        private void FirstCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length >= 1)
            {
                SecondCodeEntry.Focus();
            }
        }

        private void SecondCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length >= 1)
            {
                ThirdCodeEntry.Focus();
            }
        }

        private void ThirdCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length >= 1)
            {
                FourthCodeEntry.Focus();
            }
        }

        private void FourthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length >= 1)
            {
                FifthCodeEntry.Focus();
            }
        }

        private void FifthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length >= 1)
            {
                SixthCodeEntry.Focus();
            }
        }

        private void SixthCodeEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length >= 1)
            {
                // This handler only ever sets IsEnabled to true, so a later change that empties
                // the sixth box leaves the button enabled.
                ButtonSubmit.IsEnabled = true;
            }
        }

        #region Progressive indicators
        /// <summary>
        /// Looks up the colour by key in Application.Current.Resources and casts it to Color. A
        /// missing key makes the indexer throw, and the cast throws if the stored value is not a
        /// Color. The method then focuses the box inside the frame.
        /// </summary>
        private void FirstCodeFrame_DropShadow()
        {
            FirstCodeFrame.BorderColor = (Color)Application.Current.Resources[FormsConstants.ResourceKeys.MFAPopupInputBorderColor];
            FirstCodeEntry.Focus();
        }
        private void SecondCodeFrame_DropShadow()
        {
            SecondCodeFrame.BorderColor = (Color)Application.Current.Resources[FormsConstants.ResourceKeys.MFAPopupInputBorderColor];
            SecondCodeEntry.Focus();
        }
        private void ThirdCodeFrame_DropShadow()
        {
            ThirdCodeFrame.BorderColor = (Color)Application.Current.Resources[FormsConstants.ResourceKeys.MFAPopupInputBorderColor];
            ThirdCodeEntry.Focus();
        }
        private void FourthCodeFrame_DropShadow()
        {
            FourthCodeFrame.BorderColor = (Color)Application.Current.Resources[FormsConstants.ResourceKeys.MFAPopupInputBorderColor];
            FourthCodeEntry.Focus();
        }
        private void FifthCodeFrame_DropShadow()
        {
            FifthCodeFrame.BorderColor = (Color)Application.Current.Resources[FormsConstants.ResourceKeys.MFAPopupInputBorderColor];
            FifthCodeEntry.Focus();
        }
        private void SixthCodeFrame_DropShadow()
        {
            SixthCodeFrame.BorderColor = (Color)Application.Current.Resources[FormsConstants.ResourceKeys.MFAPopupInputBorderColor];
            SixthCodeEntry.Focus();
        }

        /// <summary>
        /// Runs however the box gains focus: a tap, the forward chain above or the backspace
        /// handlers below. So every route into a box recolours that box's frame.
        /// </summary>
        private void FirstCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            FirstCodeFrame_DropShadow();
        }
        private void SecondCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            SecondCodeFrame_DropShadow();
        }

        private void ThirdCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            ThirdCodeFrame_DropShadow();
        }

        private void FourthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            FourthCodeFrame_DropShadow();
        }

        private void FifthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            FifthCodeFrame_DropShadow();
        }
        private void SixthCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            SixthCodeFrame_DropShadow();
        }
        #endregion

        #region On Backspace on code fields
        /// <summary>
        /// Moves back one box, which also recolours that box's frame through its Focused handler.
        /// It then sets the cursor to position 1, after the single character the box holds, so
        /// editing continues from its end.
        /// </summary>
        private void SecondCodeEntry_OnBackspace(object sender, EventArgs args)
        {
            FirstCodeEntry.Focus();
            FirstCodeEntry.CursorPosition = 1;
        }

        private void ThirdCodeEntry_OnBackspace(object sender, EventArgs args)
        {
            SecondCodeEntry.Focus();
            SecondCodeEntry.CursorPosition = 1;
        }

        private void FourthCodeEntry_OnBackspace(object sender, EventArgs args)
        {
            ThirdCodeEntry.Focus();
            ThirdCodeEntry.CursorPosition = 1;
        }

        private void FifthCodeEntry_OnBackspace(object sender, EventArgs args)
        {
            FourthCodeEntry.Focus();
            FourthCodeEntry.CursorPosition = 1;
        }

        private void SixthCodeEntry_OnBackspace(object sender, EventArgs args)
        {
            FifthCodeEntry.Focus();
            FifthCodeEntry.CursorPosition = 1;
        }

        #endregion

        private void ViewAccountDetails_Tapped(object sender, EventArgs e)
        {
        }
    }
}
