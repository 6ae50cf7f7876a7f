/*
 * Android renderer for TPEntry. It draws the entry with a transparent background and no padding.
 * When Delete is pressed while the field is empty or whitespace-only, it calls the element's
 * OnBackspacePressed.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using JaltaRix.Droid.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(JaltaRix.TPEntry), typeof(TPEntryRenderer))]
namespace JaltaRix.Droid.SelmeVan
{
    public class TPEntryRenderer : EntryRenderer
    {
        public TPEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
                Control?.SetPadding(0,0,0,0);
            }
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.Action == KeyEventActions.Down)
            {
                if (e.KeyCode == Keycode.Del)
                {
                    // The key event is always passed to the base class afterwards, so normal
                    // handling continues. When text is present, only the base class handles the
                    // key.
                    if (string.IsNullOrWhiteSpace(Control.Text))
                    {
                        TPEntry entry = (TPEntry) Element;
                        entry.OnBackspacePressed();
                    }
                }
            }

            return base.DispatchKeyEvent(e);
        }
    }
}
