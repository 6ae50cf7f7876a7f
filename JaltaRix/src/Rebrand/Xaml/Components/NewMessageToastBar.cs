/*
 * Shows a non-modal popup with a tappable banner and removes it either when tapped or when a
 * four-second timer fires after it appears. Both paths go through CloseAsync, whose _closed flag
 * lets closing run at most once per instance, so a tap followed by the timer, or the reverse,
 * removes the page only once. A tap closes the popup first and only then awaits the supplied
 * callback. Any exception from either step is passed to SendInBackground.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// The toast shown at the top when a message arrives: tapping it closes it and runs the given
    /// action (open the conversation); untouched, it closes itself after a few seconds.
    /// </summary>
    public class NewMessageToastBar : PopupPage
    {
        private static readonly TimeSpan ShowFor = TimeSpan.FromSeconds(4);

        private readonly Func<Task> _onTapped;
        private bool _closed;

        public NewMessageToastBar(Func<Task> onTapped)
        {
            _onTapped = onTapped;

            // The popup background is transparent and lets touches through, so the page below
            // stays usable and only the banner itself reacts.
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.Transparent;
            BackgroundInputTransparent = true;

            // When the resource is missing or is not a Color, the frame falls back to
            // Color.LightBlue.
            Application.Current.Resources.TryGetValue("SecondaryLightBlue", out var toastColor);

            var messageLabel = new Label
            {
                Text = "New Message",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            var actionLabel = new Label
            {
                Text = "View Now",
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End
            };

            var toastFrame = new Frame
            {
                Margin = new Thickness(16, 66, 16, 0),
                Padding = new Thickness(16, 0),
                HasShadow = false,
                CornerRadius = 13,
                HeightRequest = 47,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = toastColor is Color color ? color : Color.LightBlue,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { messageLabel, actionLabel }
                }
            };

            var tap = new TapGestureRecognizer();
            tap.Tapped += Toast_Tapped;
            toastFrame.GestureRecognizers.Add(tap);

            Content = toastFrame;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Returning false makes the timer fire only once. The close is marshalled to the main
            // thread because it changes the popup stack.
            Device.StartTimer(ShowFor, () =>
            {
                Device.BeginInvokeOnMainThread(async () => await CloseAsync());
                return false;
            });
        }

        private async void Toast_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CloseAsync();

                if (_onTapped != null)
                    await _onTapped();
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private async Task CloseAsync()
        {
            if (_closed)
                return;

            _closed = true;
            // The stack check skips removal when the page has already left the popup stack some
            // other way.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
