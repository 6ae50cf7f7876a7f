/*
 * A popup that asks the user to upgrade. Cancel closes every open popup. Confirm records a
 * tracking event based on where the popup was opened, closes all popups, then navigates to
 * subscription management; each handler reports failures to RaygunHelper instead of letting them
 * escape.
 */
using Rg.Plugins.Popup.Services;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptUpgradePopup
    {
        /// <summary>
        /// Set once in the constructor; selects which tracking call ConfirmButton_Clicked makes.
        /// </summary>
        private bool _fromMessages;
        public PromptUpgradePopup(bool fromMessages = false)
        {
            InitializeComponent();
            _fromMessages = fromMessages;
        }

        protected override void OnAppearing()
        {
            try
            {
              base.OnAppearing();
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CancelButton_OnClickedAsync(object sender, System.EventArgs e)
        {
            try
            {
                // PopAllAsync(true) removes every popup on the stack with animation, not just this
                // one.
                await PopupNavigation.Instance.PopAllAsync(true);
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// As an async void handler, any exception not caught here would escape to the caller, so
        /// the whole body sits inside the try.
        /// </summary>
        private async void ConfirmButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
            if (_fromMessages)
            {
                    _eventTrackingService.TrackMessagesCtaUpgrade();
            }
            else
            {
                    _eventTrackingService.TrackCallingCtaUpgrade();
            }

                // If the tracking call throws, the catch skips both closing the popups and
                // navigating.
                await PopupNavigation.Instance.PopAllAsync(true);
                _mainNavigationService.NavigateToManageSubscription();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
