/*
 * Part of the Android call details page: it follows the background media player to track whether a
 * recording is playing and to switch the play button's label, and it handles the header, upgrade,
 * refresh and message taps. The playing flag is set on the calling thread, while button text
 * changes are posted to the main thread. The options menu is rebuilt on each tap from the current
 * call, transcript and subscription state.
 */
using Acr.UserDialogs;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using ALRITRA.Core.Models.Subscription;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Exponea;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    public partial class AndroidCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
    {
        private void BackgroundPlayer_MediaOpened(object sender, EventArgs e)
        {
            Console.WriteLine("BackgroundPlayer_MediaOpened");
        }

        private void BackgroundPlayer_MediaFailed(object sender, EventArgs e)
        {
            Console.WriteLine("BackgroundPlayer_MediaFailed");
        }

        private void BackgroundPlayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to CurrentState matter here, and only the Stopped state is acted on.
            if (e.PropertyName == nameof(BackgroundPlayer.CurrentState))
            {
                if (BackgroundPlayer.CurrentState == MediaElementState.Stopped)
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
            // The flag is set before the label update is queued, so it shows the new state before
            // the button text changes.
            _playingRecording = true;

            // The label change is posted to the main thread because it updates a visual element.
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
            // Stopping clears the flag in the same way as pausing, but leaves the button text as
            // it is.
            _playingRecording = false;

            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        #region Event Handlers

        private async void NavHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        private void NavHeader_OptionsSelected(object sender, EventArgs e)
        {
            try
            {
                // A call that already has a thread ID offers to view its messages; any other call
                // offers to create a message.
                string threadString = ViewModel.Call.ThreadID != null ? AppResources.CallDetailsViewMessages : AppResources.CallDetailsCreateMessage;

                var actionConfig = new ActionSheetConfig()
                .SetCancel(AppResources.CallDetailsClose);

                actionConfig.Add(threadString, async () => await ConversationButton_Tapped());
                actionConfig.Add(AppResources.CallDetailsEmailRecording, async () => await EmailRecord_Tapped());

                // Download is offered only when there is at least one transcript segment and the
                // tier is 2 or higher. For example, tier 1 with segments gets only the
                // conversation and email entries.
                if (ViewModel.TranscriptSegmentsDisplay.Count > 0 && _subscriptionInfo.Tier >= 2)
                {
                    actionConfig.Add(AppResources.CallDetailsDownloadRecording, async () => await DownloadButton_Tapped());
                }

                UserDialogs.Instance.ActionSheet(actionConfig);
            }
            catch (Exception ex)
            {
                // Errors from building or showing the sheet are reported in the background instead
                // of escaping the event handler.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void btnUpgradePlan_Clicked(object sender, EventArgs e)
        {
            await PushPageAsync(new Account.PlanDetails.ComparePlansPage(Data.UserData.UserSubscriptionInfo, true, false, false, false), false);
        }

        private void DisconnectedView_RefreshEvent(object sender, EventArgs e)
        {
            // Reloads the view model data when the disconnected view asks for a refresh.
            ResetViewModelData();
        }

        private async void ViewMessages_Tapped(object sender, EventArgs e)
        {
            // Uses the same conversation flow as the options menu entry.
            await ConversationButton_Tapped();
        }

        #endregion
    }
}
