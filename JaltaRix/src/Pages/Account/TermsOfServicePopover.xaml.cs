using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfServicePopover
    {
        private readonly TermsOfServiceApiService _termsOfServiceApiService;

        private ALRITRA.Core.Models.TermsOfService.TermsOfService Tos { get; set; }

        public TermsOfServicePopover()
        {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            InitializeComponent();
        }

        // This is called when the page becomes visible.
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The fetch runs in the background so the popup appears without waiting on the
            // network. With no internet or a failed response, Accept stays disabled and the web
            // view stays empty.
            BackgroundTaskHelper.TryRun(async () => { await this.FetchLatestGeneralTOS(); });
        }

        /// <summary>
        /// TriggersAPI service to make request to the api endpoint to fetch latest terms of service only if it's source type GENERAL
        /// </summary>
        public async Task FetchLatestGeneralTOS()
        {
            try
            {
                //check internet available or not
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    //trigger service to make request to the api endpoint to fetch latest terms of service only if it's source type GENERAL
                    var response = await _termsOfServiceApiService.GetLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppGeneral);
                    //if fetching TOS is not successful then return
                    if (!response.Success)
                        return;

                    // Marshalled to the main thread because the fetch runs as a background task
                    // and AcceptButton, Tos and TosDisplay are UI-bound. Tos is set in the same
                    // step that enables Accept, so Accept is never clickable while Tos is still
                    // null.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //enabling accept button
                        AcceptButton.IsEnabled = true;
                        //assigning api result value to local TOS variable
                        Tos = response.Value;
                        //assigning property to populate Html source
                        TosDisplay.Source = new HtmlWebViewSource
                        { Html = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>" + Tos.TermsOfServiceHtml};
                    });
                }
            }
            catch (Exception e)
            {
                // Errors are reported, not rethrown; Accept remains disabled.
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// When user hits the Accept button, it will trigger this method to Accept Latest Terms Of Services. It calls api
        /// endpoint which is AcceptTosIdAsync which triggers to create new record for user id and tosid.
        /// </summary>
        public async Task AcceptLatestGeneralTOS()
        {
            // Accept is only enabled after a successful fetch, so Tos is set here when reached
            // through the button; a direct call before that throws on Tos.ItemID and is reported
            // below.
            try
            {
                //trigger api endpoint to accept latest TOS for the current user
                var response = await _termsOfServiceApiService.AcceptTosIdAsync(Tos.ItemID);
                //if accepting TOS is not successful then return
                if (!response.Success)
                    return;

                // Set only after the server confirms acceptance; on a failed response the popup
                // stays open and the flag is left unchanged.
                UserData.TosAccepted = true;
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Closes the popup.
        /// </summary>
        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Handles accept button click to accept the latest terms of service.
        /// </summary>
        private async void AcceptButton_Clicked(object sender, EventArgs e)
        {
            await this.AcceptLatestGeneralTOS();
        }

        /// <summary>
        /// Handles Cancel Latest TOS when user click on cancel button
        /// </summary>
        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            // Exits before popping, so the popup stays over the app until the exit call returns;
            // if it throws, the popups are left open and the error is only reported.
            try
            {
                //Exit application since user decide to not accept terms of service
                await _mainNavigationService.ExitApplicationAsync();
                //pop all popup page
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
