/*
 * Popup page that loads its XAML layout when constructed and closes itself through the base
 * ClosePopup when its OK button is clicked.
 */
using System;
using JaltaRix.Resx;

namespace JaltaRix.Rebrand.Pages.Login
{
    public partial class EmailInstructionsSentPopover : Xaml.Controls.BaseBCPopupPage
    {
        public EmailInstructionsSentPopover()
        {
            InitializeComponent();
        }

        /// <summary>
        /// async void means callers cannot await this, so the click handler returns before the
        /// popup finishes closing.
        /// </summary>
        async void Close() => await ClosePopup();

        void ButtonOkay_Clicked(object sender, EventArgs e) => Close();
    }
}
