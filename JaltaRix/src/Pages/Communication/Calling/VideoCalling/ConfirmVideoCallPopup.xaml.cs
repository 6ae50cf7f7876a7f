/*
 * Shows a popup that confirms a video call with the co-parent and shows the minutes balance. When
 * the balance is low, it also offers a way to buy more minutes. The constructor stores the thread
 * id and fills the labels. The confirm handler checks permissions and balance, requests a call
 * instance for that thread and makes a call page the navigation root. The add-minutes handler
 * closes the popup and opens a purchase modal. Exceptions in these steps are sent to Raygun and
 * not rethrown.
 */
using System;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmVideoCallPopup : BasePopupPage
    {
        /// <summary>
        /// Nullable thread id, passed unchanged to GetVideoCallInstanceAsync when the call is
        /// confirmed.
        /// </summary>
        private int? ThreadID { get; set; }

        public EventHandler<VideoCallPage> OpenVideoCallPage { get; set; }

        private readonly UserDataManager _userDataManager;

        /// <summary>
        /// Any exception, including one from InitializeComponent, is reported and swallowed, so the
        /// popup is still created if setup fails.
        /// </summary>
        public ConfirmVideoCallPopup(int? threadId)
        {
            try
            {
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

                ThreadID = threadId;
                InitializeComponent();
                PageSetup();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void PageSetup()
        {
            // This runs on the main thread because it changes controls. A null Balance shows no
            // number and no warnings.
            Device.BeginInvokeOnMainThread(() =>
            {
                StartCallWithLabel.Text = !string.IsNullOrEmpty(UserData.CoparentName) ? $"Video call {UserData.CoparentName}" : $"Video call your Coparent";
                BalanceLabel.Text = $"{CallingData.Balance} minutes";
                // Example: a Balance of 5 shows the add-minutes button and a red label, and
                // confirm stays enabled. A Balance of 0 also meets the next check and disables
                // confirm.
                if (CallingData.Balance <= 10)
                {
                    AddMinutesButton.IsVisible = true;
                    BalanceLabel.TextColor = Color.FromHex("#d63927");
                }
                if (CallingData.Balance <= 0)
                {
                    ConfirmButton.SetIsEnabled(false);
                }
            });
        }

        private async void ConfirmButton_OnClickAsync(object sender, EventArgs e)
        {
            try
            {
                // Disabled first so another tap cannot start a second call while the awaits below
                // run.
                ConfirmButton.IsEnabled = false;
                CallingData.CallingPageHasUpdate = true;
                await _userDataManager.CoparentNameInfoEmptyCheck();

                var permissionCheck = await PermissionsManager.HasVideoCallingPermissions(true);
                if (!permissionCheck)
                {
                    await App.AlertAsync(new AlertConfig
                    {
                        Title = "Missing Permissions",
                        Message = "DraneVel can not start a Video Call without Camera/Audio permissions."
                    });
                    await PopupNavigation.Instance.PopAsync();
                    return;
                }
                // The balance is checked again at tap time. A balance of zero or less gets an
                // alert and closes the popup before any call instance is requested.
                if (CallingData.Balance <= 0)
                {
                    await App.AlertAsync(new AlertConfig
                    {
                        Title = "Check Minutes Balance",
                        Message = "You do not have any available minutes."
                    });
                    await PopupNavigation.Instance.PopAsync();
                    return;
                }
                var callInstance = await App.VideoCallingService.GetVideoCallInstanceAsync(ThreadID);
                if (callInstance != null)
                {
                    // With new branding, sub pages are popped before the call page becomes the
                    // menu root. Otherwise the call page becomes the main navigation page
                    // directly.
                    if (AppSettings.UseNewBranding)
                    {
                        await _mainNavigationService.PopSubPagesAsync();
                        await _mainNavigationService.NavigationMenu_SetRootPageAsync(new NewVideoCallPage(callInstance));
                    }
                    else
                    {
                        _mainNavigationService.SetMainNavigationPage(new VideoCallPage(callInstance));
                    }
                }
                else
                {
                    await App.AlertAsync(new AlertConfig()
                    {
                        Title = "An error has occurred",
                        Message = "The call could not be started."
                    });
                }
                 
                // Reached after both a successful navigation and the failure alert, so the popup
                // closes in either case.
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception error)
            {
                RaygunHelper.SendInBackground(error);
            }
        }

        private async void AddMinutesButton_Clicked(object sender, EventArgs e)
        {
            try
            {   
                // The popup is closed first, then the purchase modal is pushed onto the detail
                // page.
                await ClosePopup();
                await _mainNavigationService.DetailPage_PushModalAsync(NavigationPageHelper.Create(new PurchaseMinutesModal()));
            }
            catch (Exception error)
            {
                RaygunHelper.SendInBackground(error);
            }
        }
    }
}
