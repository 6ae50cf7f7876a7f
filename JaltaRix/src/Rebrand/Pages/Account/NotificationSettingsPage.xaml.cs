/*
 * Shows and changes the user's notification settings. Email alerts for new messages are stored on
 * the server through MyAccountApiService, and in-app toast notifications are stored locally in
 * AppSettings. The data overrides fetch the account info, copy both flags into the view model, and
 * bind the two switches to those flags. Each toggle handler sends its change out and confirms it
 * with a toast. Exceptions are reported through RaygunHelper and never rethrown.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Pages.Templates;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.ViewModels.Features.Account;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationSettingsPage : BaseSubPage<NotificationSettingsPageViewModel>
    {
        /// <summary>
        /// Resolved once in the constructor and used to read account info, update the email flag
        /// and fetch the consents URL.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService;

        public NotificationSettingsPage()
            : base(false, false)
        {
            // Any failure here is only reported, so the page can still appear without its service
            // or its views.
            try
            {
                _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();

                // Must run before AttachNavigation, because PageHeader and PageFooter are
                // XAML-named elements that exist only after the XAML is built.
                InitializeComponent();
                AttachNavigation(PageHeader, PageFooter);
                GetDataFromAPI();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// AccountInfo stays unset until GetAccountInfo_Async assigns it, and
        /// ProcessViewModelData_Async reads it.
        /// </summary>
        protected override void InitViewModel()
        {
            ViewModel = new NotificationSettingsPageViewModel();
        }

        /// <summary>
        /// Stores result.Value in the view model whether or not the call succeeded, then returns
        /// the Success flag. An exception gives false.
        /// </summary>
        public async Task<bool> GetAccountInfo_Async()
        {
            try
            {
                var result = await _myAccountApiService.GetAccountInfoAsync();
                ViewModel.AccountInfo = result.Value;
                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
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
        #region Set methods
        /// <summary>
        /// Loading this page's data is only the account info fetch.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await GetAccountInfo_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// A reset repeats the same fetch and clears no local state first.
        /// </summary>
        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await GetViewModelDataFromApi_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The email flag comes from the server's account info and the in-app flag from local
        /// settings. If AccountInfo is null, the exception is reported and a completed task is
        /// still returned.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                ViewModel.EmailNotificationsEnabled = ViewModel.AccountInfo.SendNewMessageEmails;
                ViewModel.InAppNotificationsEnabled = AppSettings.ToastNotificationsEnabled;

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return Task.CompletedTask;
            }
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // This runs on every SetOrUpdatePage_UI call, so old handlers are removed before
                // adding them again and each toggle fires its handler only once.
                DetachSwitchListeners();
                // Both bindings name the view model as their source, so they do not rely on the
                // page's BindingContext.
                EmailNotificationsSwitch.SetBinding(SwitchMenuItem.SwitchIsToggledProperty, new Binding("EmailNotificationsEnabled", source: ViewModel));
                AppNotificationsSwitch.SetBinding(SwitchMenuItem.SwitchIsToggledProperty, new Binding("InAppNotificationsEnabled", source: ViewModel));
                AttachSwitchListeners();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pull-to-refresh re-runs the load through the base class's reset path.
        /// </summary>
        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        /// <summary>
        /// Each state method sets all four views. Loading, loaded and disconnected each show
        /// exactly one of them.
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

        /// <summary>
        /// The welcome state hides all four views.
        /// </summary>
        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }
        #endregion

        #region EventHandler methods
        /// <summary>
        /// Paired with DetachSwitchListeners. Removing a handler that was never added does nothing,
        /// so detaching before the first attach is harmless.
        /// </summary>
        private void AttachSwitchListeners()
        {
            EmailNotificationsSwitch.SwitchToggledEvent += EmailNotificationsSwitch_ToggledAsync;
            AppNotificationsSwitch.SwitchToggledEvent += ToastNotificationsSwitch_ToggledAsync;
        }

        private void DetachSwitchListeners()
        {
            EmailNotificationsSwitch.SwitchToggledEvent -= EmailNotificationsSwitch_ToggledAsync;
            AppNotificationsSwitch.SwitchToggledEvent -= ToastNotificationsSwitch_ToggledAsync;
        }

        /// <summary>
        /// The false argument marks a change made by the user, which goes to the server. The try
        /// block keeps exceptions from leaving this async void handler.
        /// </summary>
        private async void EmailNotificationsSwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                await ToggleEmailNotificationsSwitch(false, e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// If fetching the consents URL fails, nothing is shown. On iOS the URL is passed to the
        /// IAttachmentDownloader service, and on other platforms it opens in an in-app
        /// WebViewPopup.
        /// </summary>
        private async void DetailsMenuItem_ItemTappedEvent(object sender, EventArgs e)
        {
            try
            {
                var result = await _myAccountApiService.GetConsentsUrlAsync();
                if (!result.Success)
                {
                    return;
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    await DependencyService.Get<IAttachmentDownloader>().OpenUrl(result.Value);
                }
                else
                {
                    await PushPageAsync(new WebViewPopup(result.Value, "Email Newsletter"), false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With initialSetup true, the switch is set while its handler is detached, so the change
        /// made in code does not trigger a server update. Otherwise the new value is sent to the
        /// server.
        /// </summary>
        private async Task ToggleEmailNotificationsSwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    EmailNotificationsSwitch.SwitchToggledEvent -= EmailNotificationsSwitch_ToggledAsync;
                    EmailNotificationsSwitch.SwitchIsToggled = value;
                    EmailNotificationsSwitch.SwitchToggledEvent += EmailNotificationsSwitch_ToggledAsync;
                }
                else
                {
                    await UpdateSendNewMessageEmailsAsync(value);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The called method is async void and is not awaited, so its exceptions are caught inside
        /// it and not by this catch.
        /// </summary>
        private void ToastNotificationsSwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                ToggleToastNotificationsSwitchAsync(false, e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// A user toggle writes the local setting at once, with no server call, and then shows a
        /// toast naming the new state.
        /// </summary>
        private async void ToggleToastNotificationsSwitchAsync(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    AppNotificationsSwitch.SwitchToggledEvent -= ToastNotificationsSwitch_ToggledAsync;
                    AppNotificationsSwitch.SwitchIsToggled = value;
                    AppNotificationsSwitch.SwitchToggledEvent += ToastNotificationsSwitch_ToggledAsync;
                }
                else
                {
                    AppSettings.ToastNotificationsEnabled = value;
                    if (value)
                    {
                        await ToastBar.ShowAsync("Success! In-app notifications enabled.");
                    }
                    else
                    {
                        await ToastBar.ShowAsync("Success! In-app notifications disabled.");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only a successful update shows a toast. A failed result shows no message and does not
        /// change the switch back.
        /// </summary>
        public async Task UpdateSendNewMessageEmailsAsync(bool sendEmails)
        {
            try
            {
                var result = await _myAccountApiService.UpdateSendNewMessageEmailsAsync(sendEmails);
                if (result.Success)
                {
                    if (sendEmails)
                    {
                        await ToastBar.ShowAsync("Success! Email notifications enabled.");
                    }
                    else
                    {
                        await ToastBar.ShowAsync("Success! Email notifications disabled.");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        /// <summary>
        /// Disables the button during the attempt so that repeated taps cannot start overlapping
        /// registrations.
        /// </summary>
        private async void buttonRegisterPushNotifications_Clicked(object sender, EventArgs e)
        {
            buttonRegisterPushNotifications.IsEnabled = false;
            bool success = false;
            IProgressDialog dlgLoading = null;

            try
            {
                dlgLoading = UserDialogs.Instance.Loading("Registering");
                success = await PushNotificationHelper.Register_Async();
                // Hide is called again in the finally block, so the dialog is dismissed even when
                // Register_Async throws.
                dlgLoading?.Hide();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
                buttonRegisterPushNotifications.IsEnabled = true;

                // success stays false when an exception occurred, so that path also ends with the
                // error alert. The alert appears after the button is enabled again.
                if (success)
                    await DisplayAlert("Success", "Successfully reregistered Push Notifications.", "OK");
                else
                    await DisplayAlert("Error", "Failed to reregister Push Notifications.", "OK");
            }
        }
    }
}
