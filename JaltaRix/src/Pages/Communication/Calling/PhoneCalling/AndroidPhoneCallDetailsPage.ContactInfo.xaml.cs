/*
 * Handles the contact-info button: it opens the call's message thread if one exists, otherwise it
 * opens a modal new-message page for the call's item and then closes all popups; any exception
 * goes to RaygunHelper.SendInBackground.
 */
using System;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    public partial class AndroidPhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
    {
        async void ContactInfoButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // A ThreadID holding an int value means a thread exists; popups are not closed on
                // this path.
                if (ViewModel.Call.ThreadID is int)
                {
                    App.MainNavigationService.Flyout_NavToMessages((int)ViewModel.Call.ThreadID);
                }
                else
                {
                    // On Android, any modal already on the stack means no page is pushed, and the
                    // early return also leaves popups open.
                    if (Device.RuntimePlatform == Device.Android && Navigation.ModalStack?.Count >= 1)
                    {
                        return;
                    }
                    else
                    {
                        await Navigation.PushModalAsync(NavigationPageHelper.Create(new NewMessagePage(ViewModel.Call.ItemID)));
                    }

                    // Runs only after the modal push has completed.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
