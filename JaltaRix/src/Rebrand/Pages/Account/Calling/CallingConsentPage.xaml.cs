/*
 * Shows the latest calling terms of service, lets the user accept them, and on success flips a
 * recorded calling switch on the page that opened it. InitPage refreshes the UI from state and
 * then starts the API load. GetViewModelDataFromApi_Async stores the fetched terms in
 * ViewModel.Response. SetOrUpdatePage_UI copies a successful response into ViewModel.Tos and the
 * display, and enables the accept button. Accepting posts the terms' ItemID, caches the acceptance
 * for a day, toggles the parent's switch and pops the page.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Communication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Services.Api;

namespace JaltaRix.Rebrand.Pages.Account.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingConsentPage : BaseSubPage<CallingConsentPageViewModel>
    {
        /// <summary>
        /// Resolved in every constructor from Startup.ServiceProvider; both the fetch and the
        /// accept calls go through it.
        /// </summary>
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        /// <summary>
        /// With no parent page, ParentPage stays unset and ToggleVideo keeps its default, so
        /// accepting still caches and pops but the null-conditional toggle calls do nothing.
        /// </summary>
        public CallingConsentPage() : base(true, true)
        {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();

            InitializeComponent();
            AttachNavigation(NavHeader, PageFooter);
        }

        /// <summary>
        /// parentPage receives the switch toggle after acceptance, and toggleVideo picks the video
        /// switch (true) or the plain recorded calling switch (false); both are set after
        /// InitializeComponent on the existing ViewModel.
        /// </summary>
        public CallingConsentPage(CallingSettingsPage parentPage, bool toggleVideo) : base(true, true)
        {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();

            InitializeComponent();
            AttachNavigation(NavHeader, PageFooter);
            ViewModel.ParentPage = parentPage;
            ViewModel.ToggleVideo = toggleVideo;
        }

        /// <summary>
        /// fromAboutUs is not read, so this behaves like the parameterless constructor.
        /// </summary>
        public CallingConsentPage(bool fromAboutUs) : base(true, true)
        {
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();

            InitializeComponent();
            AttachNavigation(NavHeader, PageFooter);
        }

        /// <summary>
        /// InitPage runs before base.OnAppearing, and any exception from either is reported to
        /// Raygun rather than escaping this async void override.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                InitPage();

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void InitViewModel()
        {
            base.ViewModel = new CallingConsentPageViewModel();
        }

        protected override void InitPage()
        {
            // update UI
            UpdatePageUIFromState();

            // get data from api
            GetDataFromAPI();
        }

        /// <summary>
        /// Returns true even when the request fails, because FetchLatestCallingTOS catches its own
        /// exceptions; a failed fetch only shows later through Response.Success.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                await FetchLatestCallingTOS();
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Makes no API call and always reports success; the reset override below does the same.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Does no processing; the terms are applied to the UI in SetOrUpdatePage_UI instead.
        /// </summary>
        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task FetchLatestCallingTOS()
        {
            try
            {
                // The argument selects which terms type is fetched; the response is kept whole
                // so its Success flag can be checked when the UI is built.
                var response = await _termsOfServiceApiService.GetLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppCalling);
                ViewModel.Response = response;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task AcceptLatestCallingTOS()
        {
            try
            {
                // ItemID comes from ViewModel.Tos, which is set only after a successful fetch, the
                // same point at which the accept button is enabled.
                var acceptTosPageResult = await _termsOfServiceApiService.AcceptTosIdAsync(ViewModel.Tos.ItemID);

                if (acceptTosPageResult.Success)
                {
                    // The flag expires one day after acceptance, so terms accepted at 10:00 stay
                    // cached until 10:00 the next day.
                    App.SetMemoryCache("_callingTosAccepted", true, DateTimeOffset.Now.AddDays(1));

                    if (ViewModel.ToggleVideo)
                    {
                        ViewModel.ParentPage?.ToggleRecordedVideoCallingSwitchExternal();
                    }
                    else
                    {
                        ViewModel.ParentPage?.ToggleRecordedCallingSwitchExternal();
                    }
                    
                    // Reached only on a successful accept; on failure the page stays open and
                    // nothing is toggled or cached.
                    await PopPageAsync();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Each of the four state methods makes exactly one of the loading, error, disconnected and
        /// feature views visible.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        public override async void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // On an unsuccessful response the accept button is not enabled here and Tos is
                // left unset, so accepting has no terms to send.
                if (ViewModel.Response.Success)
                {
                    AcceptBtn.IsEnabled = true;

                    ViewModel.Tos = ViewModel.Response.Value;
                    TosDisplay.Text = ViewModel.Tos.TermsOfServiceHtml;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void AcceptButton_Clicked(object sender, EventArgs e)
        {
            // Needs no try/catch of its own because AcceptLatestCallingTOS already reports its
            // exceptions.
            await AcceptLatestCallingTOS();
        }
    }
}
