/*
 * Popup code-behind: when shown, it sets the welcome view's video source; when the header's close
 * is tapped, it stops that video and then closes the popup.
 */
using System;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.IntroPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryInfoPopup
    {
        public InfoLibraryInfoPopup()
        {
            InitializeComponent();
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
        }

        private async void PageHeader_OnCloseTapped()
        {
            WelcomeView.StopVideo();

            await ClosePopup();
        }

        protected override void OnAppearing()
        {
            // Set before base.OnAppearing runs, so the video source is in place before the base
            // appearing logic.
            WelcomeView.SetVideoSource();

            base.OnAppearing();
        }
    }
}
