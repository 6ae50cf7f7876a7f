/*
 * Plays a video from a URL, optionally starting at a given offset. With an offset, the constructor
 * turns off autoplay and stores the time. OnAppearing then polls in the background until the
 * player reports it can seek, and sets the position and plays on the main thread. Without an
 * offset, OnAppearing plays at once. OnDisappearing cancels the poll and stops the player, and the
 * token source is disposed with the page's unmanaged resources.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using JaltaRix.TPControls;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Helpers;
using JaltaRix.Services;
using JaltaRix.ViewModels.Communication;
using Xamarin.CommunityToolkit.UI.Views;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AndroidVideoPlaybackPage : BaseContentPage
    {
         // CancellationToken.
         CancellationTokenSource _cancelTokenSource;

        /// <summary>
        /// Set once playback starts, directly or after a seek, so a later OnAppearing does not
        /// restart it.
        /// </summary>
        private bool StartedPlayback { get; set; }
        private string PlaybackUrl { get; set; }
        /// <summary>
        /// Pending start offset; it stays non-null only until the seek is applied.
        /// </summary>
        private TimeSpan? SeekToTime { get; set; }

        public AndroidVideoPlaybackPage(string playbackUrl, float? startTime = null)
         : base(false, true)
        {
            InitializeComponent();

            PlaybackUrl = playbackUrl;
            VideoPlayerView.Source = PlaybackUrl;

            if (startTime.HasValue)
            {
                // Allow seek prior to playback....
                _cancelTokenSource = new CancellationTokenSource();

                // A start time of 12.5f becomes 12.5 seconds.
                var convertedStartTime = Convert.ToDouble(startTime.Value);
                SeekToTime = TimeSpan.FromSeconds(convertedStartTime);
                // Stop initial video playback....
                VideoPlayerView.AutoPlay = false;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (StartedPlayback) return;

                if (SeekToTime.HasValue)
                {
                    // OnDisappearing may have cancelled the source, so a returning page gets a
                    // fresh one and resumes polling.
                    if (_cancelTokenSource == null || _cancelTokenSource.IsCancellationRequested)
                    {
                        _cancelTokenSource?.Dispose();
                        _cancelTokenSource = new CancellationTokenSource();
                    }

                    // The poll runs off the UI thread because it sleeps between checks; TrySeek
                    // returns to the main thread for each player access.
                    Task.Run(async () =>
                    {
                        await TrySeek(_cancelTokenSource.Token);
                    });
                }
                else
                {
                    VideoPlayerView.Play();
                    StartedPlayback = true;
                }

            }
            catch (Exception e)
            {
                // Exceptions are reported in the background rather than rethrown, so a failure
                // does not break page navigation.
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Cancelling ends polling at its next attempt, because TrySeek checks the token
                // first.
                if (_cancelTokenSource != null) _cancelTokenSource.Cancel();
                this.VideoPlayerView.Stop();

                base.OnDisappearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        async Task TrySeek(CancellationToken token)
        {
            if (token.IsCancellationRequested) return;

            if (SeekToTime == null) return;

            // CanSeek is read on the main thread because the player is a UI element.
            if (await Device.InvokeOnMainThreadAsync(() => VideoPlayerView.CanSeek))
            {
                // SeekToTime is cleared before the position is set, so a later poll or a repeat
                // OnAppearing cannot seek a second time.
                var seekTime = SeekToTime.Value;
                this.SeekToTime = null;

                // force view to render and play when CanSeek is true....
                Device.BeginInvokeOnMainThread(() =>
                {
                    VideoPlayerView.Position = seekTime;
                    this.VideoPlayerView.Play();
                });

                // Start playback when seek is complete....
                StartedPlayback = true;
            }
            else
            {
                // Slow down polling if we keep looping...
                Thread.Sleep(1000);
                // Each retry checks the token and SeekToTime again, so polling ends once the page
                // disappears or the seek is applied.
                await TrySeek(token);
            }
        }


        private void VideoPlayerView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Writes the name of each changed player property to the console.
            Console.WriteLine(e.PropertyName);
        }

        protected override void DisposeUnmanagedResources()
        {
            if (_cancelTokenSource != null)
            {
                _cancelTokenSource.Dispose();
                // Cleared after disposal so later null checks treat the source as absent.
                _cancelTokenSource = null;
            }

            base.DisposeUnmanagedResources();
        }
    }
}
