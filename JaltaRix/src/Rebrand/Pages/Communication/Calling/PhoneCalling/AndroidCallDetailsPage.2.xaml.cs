/*
 * Code-behind for a page that shows the details of a finished phone call, with playback of a
 * secured call recording. Each visit runs OnNavigatedTo, which subscribes to keyboard and editor
 * events, then calls ResetView to clear what the last visit left behind and AdjustView to rebuild
 * the page from the view model. OnNavigatingFrom removes the same handlers and stops the header
 * and message-thread listeners. ShowCallDetails chooses what is shown from the view model's state
 * and recording flags, and it runs again whenever the header reports a selfie state change.
 */
using FFImageLoading.Transformations;
using System;
using System.Diagnostics;
using JaltaRix.Cache;
using JaltaRix.Dialogs.Simples;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Connectivity;
using JaltaRix.ViewModels.Communication.Calling;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using JaltaRix.ViewModels.Common.States;
using JaltaRix.ViewModels.Common;
using JaltaRix.ViewModels;
using JaltaRix.ViewModels.Communication.PhoneCalling.Elements;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.ViewModels.Common.Elements;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using JaltaRix.ViewModels.Common;
using Device = Xamarin.Forms.Device;
using JaltaRix.Dialogs.FullScreenForms;
using JaltaRix.Services.Permissions;
using JaltaRix.Utilities.Translations;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AndroidCallDetailsPage : BaseSubPage<PhoneCallDetailsPageViewModel>
	{
       
        public async override void OnNavigatedTo(object data)
        {
            base.OnNavigatedTo(data);
           
            PageFooter.BuildView();
            // Each handler added here is removed in OnNavigatingFrom, so repeated visits do not
            // stack subscriptions on these events.
            onCustomeEditorButtonClouse += TranscriptSearchBarReload;
            onEditorButtonClouse += TranscriptSearchBarReload;
            onSoftKeyboardVisible += TranscriptSearchBarShow;
            onSoftKeyboardHide += TranscriptSearchBarHide;
            LogUtilities.LogThis(string.Format(nameof(OnNavigatedTo) + " : Started AndroidCallDetailsPage."));
            // Reset comes before AdjustView so that playback, progress and panel visibility from
            // an earlier visit never mix with the new call's details.
            ResetView();
            AdjustView();
        }

        public override void OnNavigatingFrom()
        {
            onCustomeEditorButtonClouse -= TranscriptSearchBarReload;
            onEditorButtonClouse -= TranscriptSearchBarReload;
            onSoftKeyboardVisible -= TranscriptSearchBarShow;
            onSoftKeyboardHide -= TranscriptSearchBarHide;

            base.OnNavigatingFrom();

            // This ends the ListenOn subscription set up in ApplyViewState.
            PageHeader.StopListening();
        }

        void AdjustView()
        {
            ApplyViewState();
            ConfigureEngagementComponents();
            ShowCallDetails();
        }

        void ResetView()
        {
            // Progress is set back to zero before the player stops, so the seek bar never shows a
            // stale position.
            seekBarControl.ControlView.UpdateProgess(0m);
            BackgroundPlayer.Stop();
            FeatureView.IsVisible = false;
            PageHeader.StopListening();
            plans.IsVisible = false;
            messageThreadForm.IsVisible = false;
            messageThreadForm.StopListening();
            //Clear duration labels
            CallDetailDuration.Text = "";
        }

        private void ApplyViewState()
        {
            FeatureView.IsVisible = true;
            PageHeader.BuildView(ViewModel.Header);
            // A selfie state change re-runs ShowCallDetails, which subscribes
            // OnUpdateAudioTimeStampListener again for a secured recording; the earlier
            // subscription is removed first, so each position update seeks and pauses once.
            PageHeader.ListenOn<ViewPhoneCallSelfieStateChanged>(_ => ShowCallDetails());
            // Removing before adding keeps exactly one back handler, even though ApplyViewState
            // runs on every visit.
            PageHeader.BackButtonClick -= Header_BackButtonClick;
            PageHeader.BackButtonClick += Header_BackButtonClick;
            ErrorView.BuildView(ViewModel.ErrorOverlay);
            LoadingView.BuildView(ViewModel.LoadingOverlay);

            // The disconnected banner is visible only while the view model reports no connection.
            DisconnectedView.IsVisible = !ViewModel.HasConnection;
        }

        /// <summary>
        /// Show the current call details and hide all other in process component
        /// </summary>
        private void ShowCallDetails()
        {

            // In the exception state, playback stops and the paywall and message thread are
            // hidden. The overlay's cancel tap follows EnableCloseOverlay.
            if (ViewModel.State is StateException)
            {
                BackgroundPlayer.Stop();

                seekBarControl.ControlView.UpdateProgess(0m);

                plans.IsVisible = false;
                FeatureView.OverlayCancelTapGesture = ViewModel.EnableCloseOverlay;

                messageThreadForm.IsVisible = false;
                messageThreadForm.StopListening();
            }
            else
            {
                if (ViewModel.IsCallRecordingSecured)
                {
                    // Only the Minutes and Seconds parts are formatted, and the hour field is
                    // fixed text. A duration of 4 minutes 7 seconds gives "00:04:07".
                    seekBarControl.ControlView.UpdateDuration($"00:{ViewModel.CallingDuration.Minutes.ToString("00")}:{ViewModel.CallingDuration.Seconds.ToString("00")}");
                    seekBarControl.ControlView.UpdateProgess(0m);
                    seekBarControl.ControlView.OnUpdateCurrentPosition -= OnUpdateAudioTimeStampListener;
                    seekBarControl.ControlView.OnUpdateCurrentPosition += OnUpdateAudioTimeStampListener;
                    
                    ShowActionButtons();
                }
              
                else
                {
                    BackgroundPlayer.Stop();
                }

                //Check current phone call is unsuccessful or not.
                if (!ViewModel.IsSuccessfulPhoneCall())
                {                  
                    ShowEarlyCloseOverlay();

                    plans.IsVisible = false;
                    messageThreadForm.IsVisible = false;
                    messageThreadForm.StopListening();

                    // The failure text appears only when there is no secured recording, so the
                    // player area is shown in its place.
                    if (!ViewModel.IsCallRecordingSecured)
                        CallFailedText.IsVisible = true;
                }
                else
                {
                    // A successful call rebuilds the footer, and the view model flags decide
                    // whether the paywall and the message thread form are visible.
                    PageFooter.BuildView();

                    plans.IsVisible = ViewModel.ShowPaywall;
                    messageThreadForm.IsVisible = ViewModel.ShowMessageThreadForm;
                    messageThreadForm.BuildView();
                }
            }

            // Queued on the main thread, so the layout is measured after the visibility changes
            // above have been applied.
            Device.BeginInvokeOnMainThread(() => { PageBody.OptimizeAbsoluteLayoutMeasurement(); });
        }

        private void ShowActionButtons()
        {
            // In the exception state, the action area is hidden. Otherwise the transcript and the
            // action buttons are both shown.
            if (ViewModel.State is StateException)
            {
                ActionButtonArea.IsVisible = false;
            }
            else
            {
                TranscriptView.IsVisible = true;
                ActionButtonArea.IsVisible = true;
            }
        }

        /// <summary>
        /// Set once per page instance, so that repeated visits do not add a second tap recognizer
        /// and trigger playback twice per tap.
        /// </summary>
        private bool playTapAdded;

        private void ConfigureEngagementComponents()
        {
            if (playTapAdded)
                return;
            playTapAdded = true;
            btnPlay.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {

                    ProcessAudioPlayer();
                })
            });
        }

        private void UpdatePlaybackButtonState(string title, string iconImage)
        {
            btnPlay.Title = title;
            // iconImage must name an embedded resource in the assembly that contains
            // JaltaRix.Common.Images.
            btnPlay.IconImageSource = ImageSource.FromResource(iconImage, typeof(JaltaRix.Common.Images));
        }

        private void Header_BackButtonClick(object sender, EventArgs e)
        {
            // The player is stopped and the position listener detached only while audio is
            // playing. The page is popped in every case.
            if (BackgroundPlayer.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing)
            {
                BackgroundPlayer.Stop();
                seekBarControl.ControlView.OnUpdateCurrentPosition -= OnUpdateAudioTimeStampListener;
            }

            // The pop task is discarded, so the handler returns without waiting for navigation to
            // finish.
            _ = PopView();
        }

        /// <summary>
        /// The value received is a seek-bar position. It is converted to a TimeSpan, and the player
        /// seeks there and pauses, unless it is stopped. Any failure is written to debug output,
        /// and DispatchState runs either way.
        /// </summary>
        private void OnUpdateAudioTimeStampListener(decimal duration)
        {
            if (BackgroundPlayer.CurrentState != Xamarin.CommunityToolkit.UI.Views.MediaElementState.Stopped)
            {
                try
                {
                    BackgroundPlayer.Seek(CoreUtilities.ConvertDecimalToTimeSpan(duration));
                    BackgroundPlayer.Pause();
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.Message);
                }
            }
            DispatchState();
        }

        private void ShowCallFailedText(bool displayError, string errorText)
        {
            // The label's visibility, text and title colour are updated together on the main
            // thread. The title takes the unsuccessful-call colour resource when displayError is
            // true, and the normal title colour otherwise.
            Device.BeginInvokeOnMainThread(() =>
            {
                CallFailedText.IsVisible = displayError;
                CallFailedText.Text = errorText;
                Application.Current.Resources.TryGetValue("CallingDetailsTitleTextColor", out var titleColor);
                Application.Current.Resources.TryGetValue("CallingDetailsUnsuccessfulCallTextColor", out var unsuccessfulColor);
                CallDetailTitle.TextColor = displayError ? (Color)unsuccessfulColor : (Color)titleColor;
            });
        }

        private void TranscriptSearchBarReload()
        {
            // Reapplies the search bar's theme after either editor-button close event.
            TranscriptSearchBar.OnReloadTheme();
        }

        private void TranscriptSearchBarHide()
        {
            TranscriptSearchBar.HideKeyboard();
        }

        private void TranscriptSearchBarShow()
        {
            TranscriptSearchBar.ShowKeyboard();
        }
    }
}
