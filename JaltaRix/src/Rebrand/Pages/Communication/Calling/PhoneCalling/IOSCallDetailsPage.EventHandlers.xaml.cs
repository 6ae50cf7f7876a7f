/*
 * Event handlers for a phone call details page. Tapping a transcript segment plays the recording
 * from that segment's TS value. The background player's CurrentState changes drive the audio state
 * setters. Each setter updates the shared _playingRecording flag and then updates the play button
 * text on the main thread. The header options build an action sheet whose entries depend on the
 * call's message thread, the transcript and the subscription tier.
 */
using System;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using JaltaRix.Data;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using JaltaRix.XamarinCore.Controls.Custom;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.ThirdParty.Rev;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Helpers;
using JaltaRix.Services;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    public partial class IOSCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
    {
        private async void TranscriptCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler is async void, so any exception would escape to the synchronization
            // context; the catch sends it through RaygunHelper.SendInBackground instead.
            try
            {
                // Clearing the selection at the end raises this event again with a null item, and
                // this check turns that second call into a no-op.
                if (TranscriptCollectionView.SelectedItem == null)
                {
                    return;
                }
                Segment seg = TranscriptCollectionView.SelectedItem as Segment;
                await PlayRecording(seg.TS);
                // Resetting the selection lets the same segment be tapped again, since
                // re-selecting an already selected item raises no SelectionChanged event.
                TranscriptCollectionView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        private void BackgroundPlayer_MediaEnded(object sender, EventArgs e)
        {
            System.Console.WriteLine("BackgroundPlayer_MediaEnded");

        }
        private void BackgroundPlayer_MediaOpened(object sender, EventArgs e)
        {
            System.Console.WriteLine("BackgroundPlayer_MediaOpened");

        }
        private void BackgroundPlayer_MediaFailed(object sender, EventArgs e)
        {
            System.Console.WriteLine("BackgroundPlayer_MediaFailed");
        }

        private void BackgroundPlayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only CurrentState changes matter here; every other property change on the player is
            // ignored.
            if (e.PropertyName == "CurrentState")
            {
                if (BackgroundPlayer.CurrentState == CustomMediaElementState.Stopped)
                {
                    SetAudioStopped();
                }
            }
        }

        private void SetAudioLoading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {

            });
        }

        private void SetAudioPlaying()
        {
            // The flag is set at once on the calling thread, while the button text is changed
            // later through the main-thread dispatch, because the player events may arrive on
            // another thread.
            _playingRecording = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                btnPlay.Text = AppResources.CallDetailsPauseRecording;
            });
        }

        private void SetAudioPaused()
        {
            _playingRecording = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                btnPlay.Text = AppResources.CallDetailsPlayRecording;
            });
        }

        private void SetAudioStopped()
        {
            _playingRecording = false;
            Device.BeginInvokeOnMainThread(() =>
            {

            });
        }

        private async void NavHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        private void NavHeader_OptionsSelected(object sender, EventArgs e)
        {
            // A call with a ThreadID gets a "view messages" entry; a call without one gets a
            // "create message" entry instead.
            var messageAction = ViewModel.Call.ThreadID.HasValue ? AppResources.CallDetailsViewMessages : AppResources.CallDetailsCreateMessage;

            var config = new ActionSheetConfig()
                .SetCancel(AppResources.CallDetailsClose, null)
                .Add(messageAction, async () =>
                {
                    await ConversationButton_Tapped();
                })
                .Add(AppResources.CallDetailsEmailRecording, async () =>
                {
                    await EmailRecord_Tapped();
                });

            // The download entry needs both conditions: at least one transcript segment and a
            // subscription tier of 2 or more. For example, a call with 5 segments on tier 1 shows
            // no download option.
            if (ViewModel.TranscriptSegmentsDisplay.Count > 0 &&
                _subscriptionInfo.Tier >= 2)
                config.Add(AppResources.CallDetailsDownloadRecording, async () =>
                {
                    await DownloadButton_Tapped();
                });

            UserDialogs.Instance.ActionSheet(config);
        }

        private async void btnUpgradePlan_Clicked(object sender, EventArgs e)
        {
            await PushPageAsync(new Account.PlanDetails.ComparePlansPage(UserData.UserSubscriptionInfo, true, false, false, false), false);
        }

        private void DisconnectedView_RefreshEvent(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        private async void ViewMessages_Tapped(object sender, EventArgs e)
        {
            await ConversationButton_Tapped();
        }
    }

}
