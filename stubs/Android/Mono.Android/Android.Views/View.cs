// Stand-in for Mono.Android's Android.Views types used by the app (views, windows, key events). No registry here
// serves Mono.Android and there is no screen: a view keeps the values set on it.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public enum Keycode
    {
        Del = 67,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum WindowFeatures
    {
        ActionBar = 8,
    }

    [Register("android/view/KeyEvent", DoNotGenerateAcw = true)]
    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    [Register("android/view/View", DoNotGenerateAcw = true)]
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }

        public int BackgroundColor { get; private set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        /// <summary>
        /// Only the colour is stored here. Android instead gives the view a ColorDrawable
        /// background holding that colour.
        /// </summary>
        public virtual void SetBackgroundColor(Android.Graphics.Color color) { BackgroundColor = color; }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>Nothing here handles the key (no focused child, no listener).</summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            return false;
        }
    }

    [Register("android/view/ViewGroup", DoNotGenerateAcw = true)]
    public abstract class ViewGroup : View
    {
        protected ViewGroup(Context context) : base(context) { }
    }

    [Register("android/view/TextureView", DoNotGenerateAcw = true)]
    public class TextureView : View
    {
        public TextureView(Context context) : base(context) { }
        protected TextureView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/view/Surface", DoNotGenerateAcw = true)]
    public class Surface : Java.Lang.Object
    {
        protected Surface(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/view/Window", DoNotGenerateAcw = true)]
    public class Window : Java.Lang.Object
    {
        public WindowFeatures Features { get; private set; }

        /// <summary>
        /// Always returns true and only records the feature here. Android's Window.requestFeature
        /// throws an AndroidRuntimeException when called after content has been added.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            Features |= featureId;
            return true;
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ImeAction
    {
        Unspecified = 0,
        Done = 6,
    }
}
