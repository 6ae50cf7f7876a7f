/*
 * Builds a hidden black frame that shows a "video is off" placeholder: a slashed-video image above
 * a white label, both placed in an AbsoluteLayout child. The isLocal flag passes from the frame to
 * its content. It gives the local tile rounded corners and a tighter centred layout, and the
 * remote tile square corners.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaltaRix.Controls.Custom
{
    public class FMBlockMediaView : Frame
    {
        public FMBlockMediaView(bool isLocal = false)
        {
            HasShadow = false;

            if(isLocal)
            {
                CornerRadius = 16;
            }
            else
            {
                CornerRadius = 0;
            }


            BackgroundColor = Color.Black;

            FMBlockMediaContent stopVideoContent = new FMBlockMediaContent(isLocal);
            Content = stopVideoContent;

            // Starts hidden, so the placeholder only appears once a caller sets IsVisible to true.
            IsVisible = false;
        }
    }

    public class FMBlockMediaContent : AbsoluteLayout
    {
        public FMBlockMediaContent(bool isLocal = false)
        {
            BackgroundColor = Color.Black;

            var disabledVideoImg = new Image()
            {
                Source = "video_slash_white.png",
                WidthRequest = 50,
                HeightRequest = 40,
            };

            if (isLocal)
            {
                // Width and height of -1 mean auto-size; with PositionProportional, the position
                // 0.5, 0.5 centres the image in the layout.
                AbsoluteLayout.SetLayoutBounds(disabledVideoImg, new Rectangle(0.5, 0.5, -1, -1));
            }
            else
            {
                // Remote tiles lift the image to 0.4 so the label, at 0.5, sits just below it.
                AbsoluteLayout.SetLayoutBounds(disabledVideoImg, new Rectangle(0.5, 0.4, -1, -1));
            }

            AbsoluteLayout.SetLayoutFlags(disabledVideoImg, AbsoluteLayoutFlags.PositionProportional);

            Children.Add(disabledVideoImg);

            var disabledVideoLabel = new Label()
            {
                Text = "video is off",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center
            };


            if (isLocal)
            {
                AbsoluteLayout.SetLayoutBounds(disabledVideoLabel, new Rectangle(0.5, 0.8, -1, -1));
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(disabledVideoLabel, new Rectangle(0.5, 0.5, -1, -1));
            }

            AbsoluteLayout.SetLayoutFlags(disabledVideoLabel, AbsoluteLayoutFlags.PositionProportional);

            Children.Add(disabledVideoLabel);
        }
    }
}
