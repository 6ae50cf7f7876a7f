// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>The content fades in and out.</summary>
    public class FadeAnimation : BaseAnimation
    {
        /// <summary>
        /// Opacity changes at once in these overrides, while the library fades over DurationIn or
        /// DurationOut with the set easing.
        /// </summary>
        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                content.Opacity = 0;
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content != null)
            {
                content.Opacity = 1;
            }

            return base.Appearing(content, page);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content != null)
            {
                content.Opacity = 0;
            }

            return base.Disappearing(content, page);
        }

        public override void Disposing(View content, PopupPage page)
        {
            if (content != null)
            {
                content.Opacity = 1;
            }

            base.Disposing(content, page);
        }
    }
}
