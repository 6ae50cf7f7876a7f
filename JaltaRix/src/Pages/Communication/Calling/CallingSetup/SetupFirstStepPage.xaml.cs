/*
 * Shows the first calling-setup step: an intro video, a Get Started button and a skip button that
 * appears only when asked for. When the page appears it runs three SetupManager calls in sequence,
 * and that same SetupManager instance is then handed to SetupSecondStepPage. Skipping asks the
 * calling API service to record the skip and, on success, replaces the navigation root with
 * CallingPage.
 */
using System;
using Microsoft.Extensions.Configuration;
using JaltaRix.Data;
using JaltaRix.Managers.Communication;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.CallingSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupFirstStepPage : BaseContentPage
    {
        /// <summary>
        /// Created with the page; the instance OnAppearing works on is the one passed to
        /// SetupSecondStepPage.
        /// </summary>
        private CallingSetupManager SetupManager { get; set; } = new CallingSetupManager();
        private readonly CallingApiService _callingApiService;

        /// <summary>
        /// When allowSkip is false, the skip button keeps whatever visibility and enabled state the
        /// XAML gives it.
        /// </summary>
        public SetupFirstStepPage(bool allowSkip = false) : base(true, false)
        {
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            
            // This must run before SkipButton and VideoStepPlayer are used, because the named XAML
            // elements are assigned here.
            InitializeComponent();
            
            if (allowSkip)
            {
                SkipButton.IsVisible = true;
                SkipButton.IsEnabled = true;
            }
            
            VideoStepPlayer.Source = AppSettings.CallingIntroUrl;
        }

        protected override async void OnAppearing()
        {
            try
            {
                // The three calls run one after another; if any throws, the later ones are
                // skipped, the error is reported, and base.OnAppearing still runs.
                await SetupManager.GetHasAcceptedLatestCallingTos();
                await SetupManager.GetUserMobilePhoneInfo();
                await SetupManager.GetAllowsVideoCalls();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        
        private async void GetStartedButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Playback is stopped before the next page is pushed, so it does not keep playing
                // behind it.
                VideoStepPlayer.Stop();
                await PushNavigationPage(new SetupSecondStepPage(SetupManager));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SkipButton_Clicked(object sender, EventArgs e)
        {
            // The flag is set only after the server records the skip; when the skip request
            // fails, the page stays open.
            var skipResult = await _callingApiService.SkipCallingSetupAsync();

            if (skipResult.Success)
            {
                CallingData.HasCompleteCallingSetup = true;
                SetRootNavigationPage(new CallingPage());
            }
        }
    }
}
