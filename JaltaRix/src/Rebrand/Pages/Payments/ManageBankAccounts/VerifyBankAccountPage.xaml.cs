/*
 * Loads the page's compiled XAML layout and sends each header back-button press to RemovePage.
 */
using System;
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Rebrand.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyBankAccountPage
    {
        public VerifyBankAccountPage() : base()
        {
            // Builds the XAML-defined controls; without it the page has no content.
            InitializeComponent();
        }

        /// <summary>
        /// Ignores sender and event arguments.
        /// </summary>
        public void PageHeader_BackButtonEvent(object sender, EventArgs e) => RemovePage();
    }
}
