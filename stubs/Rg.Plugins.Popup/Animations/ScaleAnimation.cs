// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>The content comes in at ScaleIn from PositionIn, faded, and leaves at ScaleOut towards
    /// PositionOut.</summary>
    public class ScaleAnimation : BaseAnimation
    {
        public double ScaleIn { get; set; } = 1;

        public double ScaleOut { get; set; } = 1;

        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;

        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                content.Scale = ScaleIn;
                content.Opacity = 0;
                MoveOut(content, page, PositionIn);
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content != null)
            {
                // Scale, opacity and position reach rest at once here, while the library animates
                // them over DurationIn with EasingIn; the returned task is already complete.
                ToRest(content);
            }

            return base.Appearing(content, page);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content != null)
            {
                content.Scale = ScaleOut;
                content.Opacity = 0;
                MoveOut(content, page, PositionOut);
            }

            return base.Disappearing(content, page);
        }

        public override void Disposing(View content, PopupPage page)
        {
            if (content != null)
            {
                ToRest(content);
            }

            base.Disposing(content, page);
        }

        private static void ToRest(View content)
        {
            content.Scale = 1;
            content.Opacity = 1;
            MoveToRest(content);
        }
    }
}
