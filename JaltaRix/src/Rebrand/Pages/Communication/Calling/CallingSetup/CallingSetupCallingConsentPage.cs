/*
 * Shows the latest calling terms of service during calling setup. The constructor builds the XAML
 * page, attaches header and footer navigation, resolves the terms-of-service API service, and then
 * starts a background fetch of the calling terms. When that fetch succeeds, the result is stored
 * in Tos and its HTML is shown in TosDisplay on the main thread.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Resx;
using ALRITRA.Core.Models.TermsOfService;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup
{
    public partial class CallingSetupCallingConsentPage : BaseSubPage
    {
        private readonly TermsOfServiceApiService _termsOfServiceApiService;

        private TermsOfService Tos { get; set; }

        private bool ToggleVideo { get; set; } = false;

        public CallingSetupCallingConsentPage() : base()
        {
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);

            // This must be assigned before the background fetch starts, because
            // FetchLatestCallingTOS calls it at once.
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();

            // A constructor cannot await, so the fetch runs in the background and the page can
            // appear before the terms arrive.
            BackgroundTaskHelper.TryRun(async () =>
            {
                await FetchLatestCallingTOS();
            });
        }
        
        private async void NavigationHeader_BackButtonEvent(object sender, EventArgs e) => await PopPageAsync();

        public async Task FetchLatestCallingTOS()
        {
            try
            {
                var response = await _termsOfServiceApiService.GetLatestTosTypeAsync(
                    TermsOfServiceType.TPCALLING
                );

                // When the response is not successful, nothing changes and TosDisplay keeps its
                // current source.
                if (response.Success)
                {
                    // The fetch may resume off the UI thread, so the control update is posted to
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var tos = response.Value;
                        Tos = tos;
                        TosDisplay.Source = new HtmlWebViewSource()
                        {
                            Html = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>" + Tos.TermsOfServiceHtml
                        };
                    });
                }
            }
            catch (Exception e)
            {
                // The exception is reported and swallowed, so the awaited task still completes
                // normally. Errors thrown later inside the main-thread callback are not caught
                // here.
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
