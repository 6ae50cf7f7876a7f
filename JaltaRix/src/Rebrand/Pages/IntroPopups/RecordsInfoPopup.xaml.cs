/*
 * Intro popup page. Each time it appears, WelcomeView is given its video source, and the header
 * close handler stops that video before awaiting ClosePopup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.IntroPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordsInfoPopup : BaseBCPopupPage
    {
        public RecordsInfoPopup()
        {
            InitializeComponent();
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
        }

        private async void PageHeader_OnCloseTapped()
        {
            // The video is stopped before the awaited close, so playback ends as dismissal begins
            // rather than after it.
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
