/*
 * Plays a video from a URL on a page, optionally starting at a given offset in seconds. Without an
 * offset, playback starts on the first appearance. With one, autoplay is turned off and a
 * background loop polls the player until it can seek, then sets the position and plays on the main
 * thread. Leaving the page cancels that loop and stops the player, and a later appearance starts a
 * fresh loop.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class iOSVideoPlaybackPage : BaseContentPage
    {
        /// <summary>
        /// Created only when a start time is given; cancelled on disappearing and disposed with the
        /// page's unmanaged resources.
        /// </summary>
        private CancellationTokenSource _cancelTokenSource;

        /// <summary>
        /// Once set, later appearances neither restart playback nor seek again.
        /// </summary>
        private bool StartedPlayback { get; set; }
        private string PlaybackUrl { get; set; }
        /// <summary>
        /// Cleared as soon as the seek is scheduled, so it is applied at most once.
        /// </summary>
        private TimeSpan? SeekToTime { get; set; }

        public iOSVideoPlaybackPage(string playbackUrl, float? startTime = null)
        : base(false, true)
        {
            InitializeComponent();
            PlaybackUrl = playbackUrl;
            VideoPlayerView.Source = PlaybackUrl;

            if (startTime.HasValue)
            {
                _cancelTokenSource = new CancellationTokenSource();
                double startTimeSeconds = Convert.ToDouble(startTime.Value);
                SeekToTime = TimeSpan.FromSeconds(startTimeSeconds);
                // Autoplay stays off so the video does not play from zero before the seek lands.
                VideoPlayerView.AutoPlay = false;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (StartedPlayback)
                {
                    return;
                }


                if (!SeekToTime.HasValue)
                {
                    VideoPlayerView.Play();
                    StartedPlayback = true;
                    return;
                }

                // A token cancelled by an earlier disappearance would end the new loop at once, so
                // it is replaced.
                if (_cancelTokenSource.IsCancellationRequested)
                {
                    _cancelTokenSource.Dispose();
                    _cancelTokenSource = new CancellationTokenSource();
                }

                //Only try the seeking on another thread so it doesn't freeze the UI
                Task.Run(async () => await TrySeek(_cancelTokenSource.Token));
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                if (_cancelTokenSource != null)
                {
                    // The seek loop sees this at its next check, within about a second.
                    _cancelTokenSource.Cancel();
                }

                VideoPlayerView.Stop();
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private async Task TrySeek(CancellationToken token)
        { 
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (!SeekToTime.HasValue)
            {
                return;
            }

            // CanSeek is read on the main thread and awaited from the background loop.
            if (await Device.InvokeOnMainThreadAsync(() => VideoPlayerView.CanSeek))
            {
                TimeSpan seekTime = SeekToTime.Value;
                SeekToTime = null;

                //Switch to main thread for seeking and playback
                Device.BeginInvokeOnMainThread(
                () =>
                {
                    VideoPlayerView.Position = seekTime;
                    VideoPlayerView.Play();
                });
                // This is set from the background thread, right after the seek and play are
                // queued.
                StartedPlayback = true;
            }
            else
            {
                //Check again in 1 second if the native media player is ready to perform the seek
                Thread.Sleep(1000); 
                // The retry recurses about once a second until seeking is possible or the token is
                // cancelled. If the player becomes ready after 2.5 seconds, the checks run at 0,
                // 1, 2 and 3 seconds, and the seek happens at the fourth check.
                await TrySeek(token);
            }
        }

        private void VideoPlayerView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
             // Writes each changed property name to the console.
             Console.WriteLine(e.PropertyName);
        }

        private void VideoPlayerView_SeekCompleted(object sender, EventArgs e)
        {
        }

        protected override void DisposeUnmanagedResources()
        {
            if (_cancelTokenSource != null)
            {
                _cancelTokenSource.Dispose();
                _cancelTokenSource = null;
            }
            base.DisposeUnmanagedResources();
        }
    }
}
