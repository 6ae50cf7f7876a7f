/*
 * Popup page from compiled XAML whose welcome view gets its video source on each appearance;
 * tapping the header's close stops the video first and then awaits the popup's closing.
 */
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.IntroPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarInfoPopup : BaseBCPopupPage
    {
        public CalendarInfoPopup()
        {
            InitializeComponent();
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
        }

        private async void PageHeader_OnCloseTapped()
        {
            // Stopping comes before the awaited close.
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
