/*
 * Renders BorderlessEntry on Android by making the native edit control's background transparent,
 * which removes the underline Android draws as part of that default background.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(JaltaRix.BorderlessEntry), typeof(JaltaRix.Droid.SelmeVan.BorderlessEntryRenderer))]
namespace JaltaRix.Droid.SelmeVan
{
    public class BorderlessEntryRenderer : EntryRenderer
    {
        public BorderlessEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control stays null until the native view exists, so the check keeps the colour
            // change from running before then.
            if (this.Control != null)
            {
                this.Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
        }
    }
}
