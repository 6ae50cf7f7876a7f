// Stands in for Rg.Plugins.Popup, which no registry here serves.
// There is no frame clock on this machine, so an animation puts the content (and, with HasBackgroundAnimation,
// the page's background) straight at the end of each step: Preparing at the start position, Appearing at rest,
// Disappearing at the exit position, Disposing back at rest so the page can be shown again. The durations and
// easings are kept as set.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public abstract class BaseAnimation : IPopupAnimation
    {
        private Color? _background;

        public uint DurationIn { get; set; } = 200;

        public uint DurationOut { get; set; } = 200;

        public Easing EasingIn { get; set; } = Easing.Linear;

        public Easing EasingOut { get; set; } = Easing.Linear;

        public bool HasBackgroundAnimation { get; set; } = true;

        public virtual void Preparing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation && !page.BackgroundColor.IsDefault)
            {
                _background = page.BackgroundColor;
                page.BackgroundColor = page.BackgroundColor.MultiplyAlpha(0);
            }
        }

        public virtual void Disposing(View content, PopupPage page)
        {
            RestoreBackground(page);
        }

        public virtual Task Appearing(View content, PopupPage page)
        {
            RestoreBackground(page);
            return Task.CompletedTask;
        }

        public virtual Task Disappearing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation && !page.BackgroundColor.IsDefault)
            {
                _background = page.BackgroundColor;
                page.BackgroundColor = page.BackgroundColor.MultiplyAlpha(0);
            }

            return Task.CompletedTask;
        }

        private void RestoreBackground(PopupPage page)
        {
            if (_background != null)
            {
                page.BackgroundColor = _background.Value;
                _background = null;
            }
        }

        /// <summary>Puts the content off the page on the given side (Center leaves it in place).</summary>
        protected static void MoveOut(View content, PopupPage page, MoveAnimationOptions position)
        {
            switch (position)
            {
                case MoveAnimationOptions.Right:
                    content.TranslationX = page.Width > 0 ? page.Width : content.Width;
                    break;
                case MoveAnimationOptions.Bottom:
                    content.TranslationY = page.Height > 0 ? page.Height : content.Height;
                    break;
            }
        }

        protected static void MoveToRest(View content)
        {
            content.TranslationX = 0;
            content.TranslationY = 0;
        }
    }
}
