/*
 * Code-behind for a popup whose welcome view plays a video; the video source is set on every
 * appearance, and closing the popup stops playback first.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.IntroPopups
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MessagingInfoPopup : JaltaRix.Rebrand.Xaml.Controls.BaseBCPopupPage
  {
    public MessagingInfoPopup()
    {
      InitializeComponent();
    }

    private void FeatureWelcomeView_OnGetStartedClicked()
    {
    }

    private async void PageHeader_OnCloseTapped()
    {
      // The video is stopped before the awaited close, so playback ends even while the popup is
      // still being dismissed.
      this.WelcomeView.StopVideo();
      await this.ClosePopup();
    }

    protected override void OnAppearing()
    {
      this.WelcomeView.SetVideoSource();
      base.OnAppearing();
    }
  }
}
