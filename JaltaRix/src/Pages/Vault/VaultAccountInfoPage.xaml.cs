/*
 * Shows the signed-in user's vault storage usage and lets them pick one of three trash retention
 * periods. Each time the page appears, it checks connectivity, fetches quota figures from the
 * vault API behind a loading dialog, and fills in a usage label and a progress bar. Tapping an
 * option stores its day count in shared state and repaints all three options so that only the
 * tapped one looks selected.
 */
namespace JaltaRix.Pages.Vault
{
    using System;
    using System.Threading.Tasks;

    using Acr.UserDialogs;
    using JaltaRix;
    using JaltaRix.Interfaces;
    using JaltaRix.Models.Vault.Helpers;
    using JaltaRix.Services.Api;

    using ALRITRA.Core.Models.Vault;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultAccountInfoPage : ContentPage
    {
        /// <summary>
        /// Holds the chosen retention period in days, set to 30, 60 or 90 by the tap handlers, or
        /// to any value by SetDaysSelected.
        /// </summary>
        private int _trashDays;
        private readonly VaultApiService _vaultApiService;

        /// <summary>
        /// The API service is resolved before the view is built, and all three options start
        /// unselected: coloured text on a white background.
        /// </summary>
        public VaultAccountInfoPage()
        {
            this._vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

            this.InitializeComponent();

            this.OptionOneLabel.TextColor = Color.FromHex("#096767");
            this.OptionTwoLabel.TextColor = Color.FromHex("#096767");
            this.OptionThreeLabel.TextColor = Color.FromHex("#096767");

            this.OptionOne.BackgroundColor = Color.White;
            this.OptionTwo.BackgroundColor = Color.White;
            this.OptionThree.BackgroundColor = Color.White;
        }

        /// <summary>
        /// The quota is fetched on every appearance, so coming back to the page refreshes the usage
        /// figures.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await this.GetVaultAccountQuotaInfoAsync();
        }

        /// <summary>
        /// Each tap handler stores its day count first and then repaints; the three differ only in
        /// the value and the Set method called.
        /// </summary>
        private void OptionOneGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this._trashDays = 30;
            this.Set30DaysSelected();
        }

        private void OptionTwoGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this._trashDays = 60;
            this.Set60DaysSelected();
        }

        private void OptionThreeGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this._trashDays = 90;
            this.Set90DaysSelected();
        }

        /// <summary>
        /// Values of 30 and 60 highlight their own option, and any other value, such as 45 or 0,
        /// highlights the third option while the field keeps the given number.
        /// </summary>
        private void SetDaysSelected(int trashDays)
        {
            this._trashDays = trashDays;

            if (this._trashDays == 30)
            {
                this.Set30DaysSelected();
            }
            else
            if (this._trashDays == 60)
            {
                this.Set60DaysSelected();
            }
            else
            {
                this.Set90DaysSelected();
            }
        }

        /// <summary>
        /// Each Set method fills one option and resets the other two, so after any call exactly one
        /// option looks selected.
        /// </summary>
        private void Set30DaysSelected()
        {
            this.OptionOneLabel.TextColor = Color.White;
            this.OptionTwoLabel.TextColor = Color.FromHex("#096767");
            this.OptionThreeLabel.TextColor = Color.FromHex("#096767");

            this.OptionOne.BackgroundColor = Color.FromHex("#096767");
            this.OptionTwo.BackgroundColor = Color.White;
            this.OptionThree.BackgroundColor = Color.White;
        }

        private void Set60DaysSelected()
        {
            this.OptionOneLabel.TextColor = Color.FromHex("#096767");
            this.OptionTwoLabel.TextColor = Color.White;
            this.OptionThreeLabel.TextColor = Color.FromHex("#096767");

            this.OptionOne.BackgroundColor = Color.White;
            this.OptionTwo.BackgroundColor = Color.FromHex("#096767");
            this.OptionThree.BackgroundColor = Color.White;
        }

        private void Set90DaysSelected()
        {
            this.OptionOneLabel.TextColor = Color.FromHex("#096767");
            this.OptionTwoLabel.TextColor = Color.FromHex("#096767");
            this.OptionThreeLabel.TextColor = Color.White;

            this.OptionOne.BackgroundColor = Color.White;
            this.OptionTwo.BackgroundColor = Color.White;
            this.OptionThree.BackgroundColor = Color.FromHex("#096767");
        }

        private async Task GetVaultAccountQuotaInfoAsync()
        {
            IProgressDialog dlgLoading = null;
            try
            {
                // When offline, no loading dialog is created and no API call is made.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    dlgLoading = UserDialogs.Instance.Loading();

                    var vaultQuotaInfoResults = await this._vaultApiService.GetVaultAccountQuotaInfoAsync();

                    // On an unsuccessful result the dialog is hidden and the label and bar keep
                    // whatever they showed before.
                    if (!vaultQuotaInfoResults.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    var vaultQuotaInfo = vaultQuotaInfoResults.Value;

                    this.CurrentUsageLine.Text =
                        $"{TPLocalVaultFileHelper.ReadableFileSize(vaultQuotaInfo.QuotaBytesUsed)} of {TPLocalVaultFileHelper.ReadableFileSize(vaultQuotaInfo.QuotaMaxBytes)}";

                    // The casts force floating-point division, giving the bar's fraction; for
                    // example, 500 bytes used of 2000 gives 0.25.
                    var progressBarData = (double)vaultQuotaInfo.QuotaBytesUsed / (double)vaultQuotaInfo.QuotaMaxBytes;
                    this.CurrentUsageProgressBar.Progress = progressBarData;
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception e)
            {
                // The dialog is hidden only if it was created before the throw, and the exception
                // is reported rather than rethrown, because the async void caller cannot observe
                // it.
                dlgLoading?.Hide();
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
