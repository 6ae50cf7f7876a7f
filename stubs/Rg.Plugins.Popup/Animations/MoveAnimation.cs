// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>The content comes in from PositionIn and leaves towards PositionOut.</summary>
    public class MoveAnimation : BaseAnimation
    {
        public MoveAnimation() : this(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom)
        {
        }

        public MoveAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
        {
            PositionIn = positionIn;
            PositionOut = positionOut;
        }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                MoveOut(content, page, PositionIn);
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content != null)
            {
                // The content jumps straight to rest here, while the library slides it there over
                // DurationIn with EasingIn, so awaiting Appearing takes no time.
                MoveToRest(content);
            }

            return base.Appearing(content, page);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content != null)
            {
                MoveOut(content, page, PositionOut);
            }

            return base.Disappearing(content, page);
        }

        public override void Disposing(View content, PopupPage page)
        {
            if (content != null)
            {
                MoveToRest(content);
            }

            base.Disposing(content, page);
        }
    }
}
