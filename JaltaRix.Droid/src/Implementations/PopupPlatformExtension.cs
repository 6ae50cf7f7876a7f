/*
 * Returns the Android renderer attached to a Xamarin.Forms element. When none exists, it creates
 * one with MainActivity.CurrentInstance as context and attaches it, so later calls reuse that
 * renderer.
 */
using JaltaRix.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace JaltaRix.Droid.Implementations
{
    public static class PopupPlatformExtension
    {
        public static IVisualElementRenderer GetOrCreateRenderer(this VisualElement bindable)
        {
            var r = Xamarin.Forms.Platform.Android.Platform.GetRenderer(bindable);
            if (r == null)
            {
                r = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(bindable, MainActivity.CurrentInstance);
                Xamarin.Forms.Platform.Android.Platform.SetRenderer(bindable, r);
            }
            return r;
        }
    }
}
