/*
 * Popup confirming a contact request: after InitializeComponent, it appends a sentence to
 * ContactUsBlurb built from two resource strings around either the stored username or a given
 * email. Tapping close awaits ClosePopup from the base popup page.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Resx;
using JaltaRix.Data;

namespace JaltaRix.Rebrand.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsSuccessPopup : BaseBCPopupPage
    {
		public ContactUsSuccessPopup()
		{
			InitializeComponent();
			
			// The += keeps any text the XAML already gave ContactUsBlurb and adds this sentence
			// after it.
			this.ContactUsBlurb.Text += AppResources.ContactUsBlurbPrefix + " " + AppSettings.Username + " " + AppResources.ContactUsBlurbSuffix;
		}

        public ContactUsSuccessPopup(string email)
		{
			InitializeComponent();
			
			this.ContactUsBlurb.Text += AppResources.ContactUsBlurbPrefix + " " + email + " " + AppResources.ContactUsBlurbSuffix;
		}

        #region Page Events

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
            
        }

        private async void PageHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        #endregion
    }
}
