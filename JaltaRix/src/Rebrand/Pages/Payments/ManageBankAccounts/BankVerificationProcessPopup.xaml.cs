/*
 * A popup page that loads its markup on construction and closes itself when its header's close
 * control is tapped.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts
{
    public partial class BankVerificationProcessPopup : BaseBCPopupPage
    {
        public BankVerificationProcessPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Being async void lets the header's close event await the closing without returning a
        /// task.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
