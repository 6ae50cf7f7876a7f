/*
 * Shows a popup that plays an intro step's video, with its description and title picture, and
 * closes it through either of two button handlers that stop playback and pop it off the
 * Rg.Plugins.Popup navigation stack. Each constructor, lifecycle override and handler catches its
 * own exceptions and passes them to RaygunHelper.SendInBackground instead of rethrowing. As a
 * result, a failure leaves the page partly set up or still open rather than ending the app.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPopupPage : PopupPage
    {
        public VideoPopupPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }
        public VideoPopupPage(IntroPopupStep videoStep)
        {
            try
            {
                InitializeComponent();
                // The three assignments run in order, so an exception from one leaves the later
                // controls at their XAML values.
                VideoStepDescription.Text = videoStep.StepDescription;
                VideoStepPlayer.Source = videoStep.VideoURL;
                VideoStepTitlePicture.Source = videoStep.Picture;
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }
        private async void SkipButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                VideoStepPlayer.Stop();

                await PopupNavigation.Instance.PopAsync(animate: true);
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
                
                // If stopping the player or the first pop throws, a second pop is tried so the
                // popup still closes; its own failure is sent on separately.
                try
                {
                    await PopupNavigation.Instance.PopAsync(animate: true);
                }
                catch (Exception popExc)
                {
                    RaygunHelper.SendInBackground(popExc);
                }
            }
        }
        /// <summary>
        /// Unlike the skip handler, this one also clears the player source after stopping, and
        /// makes no second pop attempt if anything throws.
        /// </summary>
        private async void VideoCloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                VideoStepPlayer.Stop();

                VideoStepPlayer.Source = null;

                await PopupNavigation.Instance.PopAsync(animate: true);
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }
    }
}
