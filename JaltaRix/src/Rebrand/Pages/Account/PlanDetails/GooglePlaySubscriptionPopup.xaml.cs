/*
 * Popup whose button label and action depend on the runtime platform: on Android it opens the Play
 * Store subscriptions page through the Xamarin.Essentials Launcher, and on iOS it closes the
 * popup, as the header close tap does. Each handler catches exceptions and passes them to
 * RaygunHelper.SendInBackground instead of letting them escape.
 */
using System;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GooglePlaySubscriptionPopup
    {
        public GooglePlaySubscriptionPopup()
        {
            try
            {
                InitializeComponent();

                // On platforms other than Android and iOS, the button text is left as it is.
                if (Device.RuntimePlatform == "Android")
                {
                    OkayButton.Text = "Launch Google Play Store";
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    OkayButton.Text = "Okay";
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Because these handlers are async void, no caller can observe their exceptions, so each
        /// one catches its own.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            try
            {
                await ClosePopup();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void OkayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // On Android the popup is not closed after launching, and the bool result of
                // TryOpenAsync is ignored, so nothing visible happens if no app can open the page.
                if (Device.RuntimePlatform == "Android")
                {
                    await Launcher.TryOpenAsync("https://play.google.com/store/account/subscriptions");
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    await ClosePopup();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
