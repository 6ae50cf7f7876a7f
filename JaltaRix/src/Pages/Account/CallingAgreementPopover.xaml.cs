/*
 * Shows the latest mobile calling terms of service as HTML in a popup and records the user's
 * acceptance. Each time it appears, it fetches the terms and enables the accept button if the
 * fetch succeeds. Accepting sends the fetched item's ID, caches the acceptance for one day,
 * toggles a recorded calling or video calling switch on the parent settings page, then closes. The
 * about-us constructor hides accept and turns cancel into a full-width close button.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Services.Api;
using ALRITRA.Core.Models.TermsOfService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingAgreementPopover : PopupPage {
        readonly TermsOfServiceApiService _termsOfServiceApiService;
        
        private TermsOfService Tos { get; set; }
        private AccountSettingsPage ParentPage { get; set; }
        /// <summary>
        /// After acceptance, false toggles the parent's recorded calling switch and true its
        /// recorded video calling switch.
        /// </summary>
        private bool ToggleVideo { get; set; }

        public CallingAgreementPopover() {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            InitializeComponent();
        }

        /// <summary>
        /// Used from account settings, so the parent page's switch can be toggled once the terms
        /// are accepted.
        /// </summary>
        public CallingAgreementPopover(AccountSettingsPage parentPage, bool toggleVideo) {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            InitializeComponent();
            ParentPage = parentPage;
            ToggleVideo = toggleVideo;
        }

        public CallingAgreementPopover(bool fromAboutUs) {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            InitializeComponent();

            // Only the about-us path changes the buttons; otherwise the layout defined in XAML is
            // kept.
            if (!fromAboutUs) return;
            AcceptButton.IsVisible = false;
            CancelButton.Text = "Close";
            Grid.SetColumnSpan(CancelButton, 2);
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            // The terms are fetched again on every appearance.
            await FetchLatestCallingTOS();
        }

        public async Task FetchLatestCallingTOS() {
            try {
                var result = await _termsOfServiceApiService.GetLatestTosTypeAsync(TermsOfServiceType.MobileAppCalling);
            
                if (result.Success) {
                    AcceptButton.IsEnabled = true;
                    Tos = result.Value;
                    // The viewport tag is prepended so the HTML renders at device width with zoom
                    // capped at scale 1.
                    TosDisplay.Source = new HtmlWebViewSource() {
                        Html = @"<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>" + Tos.TermsOfServiceHtml
                    };
                }
            } catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task AcceptLatestCallingTOS() {
            try {
                // Relies on Tos being set by a successful fetch; any exception here is reported
                // and the popup stays open.
                var result = await _termsOfServiceApiService.AcceptTosIdAsync(Tos.ItemID);
            
                if (result.Success) {
                    // The acceptance flag expires one day from now.
                    App.SetMemoryCache("_callingTosAccepted", true, DateTimeOffset.Now.AddDays(1));
                    if (!ToggleVideo) {
                        ParentPage?.ToggleRecordedCallingSwitchExternal();
                    } else {
                        ParentPage?.ToggleRecordedVideoCallingSwitchExternal();
                    }

                    // Closes only after the acceptance call succeeds.
                    await PopupNavigation.Instance.PopAsync(true);
                }
            } catch(Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void CloseButton_Clicked(object sender, EventArgs e) {
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void AcceptButton_Clicked(object sender, EventArgs e) {
            await AcceptLatestCallingTOS();
        }

        async void CancelButton_OnClickedAsync(object sender, EventArgs e) {
            try {
                // Pops every popup on the stack, whereas CloseButton_Clicked pops only the top
                // one.
                await PopupNavigation.Instance.PopAllAsync(true);
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
