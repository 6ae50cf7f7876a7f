/*
 * Plays a video from a URL, optionally starting at a given second. With a start time, autoplay is
 * turned off and each appearance starts a background loop that waits until the player can seek,
 * then jumps to that time and plays on the main thread. Disappearing swaps in an already-cancelled
 * token source and stops the player, so a pending loop exits on its next check. StartedPlayback
 * keeps a later appearance from starting playback again.
 */
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JaltaRix.TPControls;
using JaltaRix.Data;
using System.Threading;

namespace JaltaRix.Pages.Communication.Calling.VideoCalling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPlaybackPage : BaseContentPage
    {
        CancellationTokenSource _cancelToken;
        
        private bool StartedPlayback { get; set; }
        private string PlaybackUrl { get; set; }
        private TimeSpan? SeekToTime { get; set; }

        public VideoPlaybackPage(string playbackUrl, float? startTime = null) : base(false, true)
        {
            InitializeComponent();

            _cancelToken = new CancellationTokenSource();

            PlaybackUrl = playbackUrl;

            VideoPlayerView.Source = PlaybackUrl;

            // A start of 12.5 becomes a double of 12.5 and a TimeSpan of 12.5 seconds; AutoPlay is
            // off so the player does not begin at zero before the seek.
            if (startTime != null)
            {
                var timeLong = Convert.ToDouble(startTime);

                SeekToTime = TimeSpan.FromSeconds(timeLong);

                VideoPlayerView.AutoPlay = false;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (StartedPlayback)
                    return;
                    
                if (SeekToTime != null)
                {
                    // A previous disappearance leaves a cancelled source, so a fresh one is needed
                    // or TrySeek would return at once.
                    if (_cancelToken.IsCancellationRequested)
                        Interlocked.Exchange(ref _cancelToken, new CancellationTokenSource());

                    // Runs off the UI thread because TrySeek blocks while it waits; its exceptions
                    // are reported here, since nothing awaits this task.
                    Task.Run(async () =>
                    {
                        try
                        {
                            await TrySeek();
                        }
                        catch (Exception ex)
                        {
                            RaygunHelper.SendInBackground(ex);
                        }
                    });
                }
                else
                {
                    VideoPlayerView.Play();
                    StartedPlayback = true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override async void OnDisappearing()
        {
            try
            {
                // Swapping in a cancelled source, rather than cancelling the shared one, is what
                // makes OnAppearing create a fresh source on return.
                var cts = new CancellationTokenSource();
                cts.Cancel();
                Interlocked.Exchange(ref _cancelToken, cts);
                VideoPlayerView.Stop();
                
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task TrySeek()
        {
            // Checked on every retry, so the loop ends when the page disappears.
            if (_cancelToken.IsCancellationRequested)
                return;

            if (SeekToTime == null)
                return;

            if (VideoPlayerView.CanSeek)
            {
                var seekTo = (TimeSpan)SeekToTime;
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    VideoPlayerView.Position = seekTo;
                    // Cleared so that a later appearance does not seek again.
                    SeekToTime = null;

                    VideoPlayerView.Play();
                    StartedPlayback = true;
                });
            }
            else
            {
                // 1 second
                Thread.Sleep(1000);
                await TrySeek();
            }
        }

        private void VideoPlayerView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Console.WriteLine(e.PropertyName);
        }

        private void VideoPlayerView_SeekCompleted(object sender, EventArgs e)
        {
        }
    }
}
