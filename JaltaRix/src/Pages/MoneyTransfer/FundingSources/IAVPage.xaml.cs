/*
 * Shows a web page for connecting a bank funding source. Each time the page appears, it requests
 * an IAV token from the money transfer API and, on success, loads a page under the API base URL
 * whose query carries the auth token, the IAV token, the funding source id, a debit-alert flag and
 * the micro-deposit flag. A failed or thrown request shows an error and closes the modal. The
 * modal also closes from the close button or when the web view navigates to the API's close
 * address.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace JaltaRix.Pages.MoneyTransfer.FundingSources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IAVPage : BaseContentPage
    {
        private readonly MoneyTransferApiService _moneyTransferApiService;
		MoneyTransferManager MoneyTransferData { get; set; }
		bool MicroDepositsEnabled { get; set; }

		public IAVPage(MoneyTransferManager mtd, bool microDepositsEnabnled = false) : base(true, false)
        {
            // The service is resolved from the app-wide provider, not passed in.
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            this.InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            MoneyTransferData = mtd;
            MicroDepositsEnabled = microDepositsEnabnled;
		}

		protected override async void OnAppearing()
        {
			// Both calls complete before base.OnAppearing runs.
			ApiRequestResult<GetIavTokenResponse, GetIavTokenError> result = await GetIavToken();

			await HandleGetIavTokenResults(result);

			base.OnAppearing();
        }

		async Task<ApiRequestResult<GetIavTokenResponse, GetIavTokenError>> GetIavToken()
        {
			try
            {
				return await _moneyTransferApiService.GetIavTokenAsync();
			}
			catch(Exception e)
            {
				RaygunHelper.SendInBackground(e);
				// A null result is handled like an unsuccessful one.
				return null;
            }
		}

		async Task HandleGetIavTokenResults(ApiRequestResult<GetIavTokenResponse, GetIavTokenError> result)
        {
			try
			{
				if (result != null && result.Success)
				{
					// The alert is shown when there is no funding source list or every source is
					// marked removed. For example, three sources all with Removed true filter to
					// zero, giving d=True.
					bool displayDebitAlert = false;

					if (MoneyTransferData.FundingSources != null)
					{
						System.Collections.Generic.List<GetMoneyTransferFundingSourceResponse> fundingSources = MoneyTransferData.FundingSources.Where(x => x.Removed == false).ToList();

						if (fundingSources != null && fundingSources.Count > 0)
                        {
							displayDebitAlert = false;
						}
						else if(fundingSources != null && fundingSources.Count == 0)
                        {
							displayDebitAlert = true;
						}
					}
					else
                    {
						displayDebitAlert = true;
                    }

					var response = result.Value;

					// Only the auth token is escaped. The booleans appear as True or False.
					IavWebview.Source = new Uri($"{AppSettings.ApiBaseUrl}/StaticFiles/iav.html?a={Uri.EscapeDataString(AppSettings.AuthToken)}&i={response.TokenResponse.Token}&f={response.FundingSourceId}&d={displayDebitAlert}&e=prod&m={MicroDepositsEnabled}");
				}
				else
				{
					ShowErrorAlert("An Error Has Occused", "Please try again.");
					await Navigation.PopModalAsync();
				}
			}
			catch(Exception e)
            {
				RaygunHelper.SendInBackground(e);
			}
		}

		private void CloseButton_Clicked(object sender, EventArgs e)
        {
			Navigation.PopModalAsync();
		}

		private void IavWebview_Navigating(object sender, WebNavigatingEventArgs e)
        {
			try
			{
				string closeUrl = $"{AppSettings.ApiBaseUrl}/close";

				// Needs an exact, case-insensitive match, so the same path with a query string
				// does not close the page.
				if (e.Url.Equals(closeUrl, StringComparison.OrdinalIgnoreCase))
				{
					Navigation.PopModalAsync();
				}
			}
			catch (Exception ex)
            {
				RaygunHelper.SendInBackground(ex);
			}
		}
	}
}
