/*
 * Sends two button taps to the system launcher: one opens the App Store subscription management
 * screen, the other Apple's billing support site, with launch exceptions reported in the
 * background.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoubleAppleSubscriptionPage : ContentPage
    {
        public DoubleAppleSubscriptionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Being async void, an uncaught exception here would escape to the UI thread, so the catch
        /// keeps the page alive.
        /// </summary>
        private async void OpenAppleSubscriptionsButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // TryOpenAsync returns false when no app handles the scheme, and that result is
                // ignored.
                await Launcher.TryOpenAsync("itms-apps://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void OpenAppleSupportButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Launcher.TryOpenAsync(new Uri("https://support.apple.com/billing"));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
