/*
 * Intro popup page with the same flow: WelcomeView gets its video source on every appearance, and
 * a header close tap stops the video and then closes the popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.IntroPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultInfoPopup : BaseBCPopupPage
    {
        public VaultInfoPopup()
        {
            InitializeComponent();
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
        }

        private async void PageHeader_OnCloseTapped()
        {
            // Stopping the video comes first so it does not keep playing while ClosePopup is
            // awaited.
            WelcomeView.StopVideo();
            await ClosePopup();
        }

        protected override void OnAppearing()
        {
            WelcomeView.SetVideoSource();
            base.OnAppearing();
        }
    }
}
