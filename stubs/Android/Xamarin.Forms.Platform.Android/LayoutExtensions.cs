// Stand-in for Xamarin.Forms' Android native-view embedding (Xamarin.Forms.Platform.Android.LayoutExtensions). No
// registry here serves a usable build: the served Xamarin.Forms package ships it only for MonoAndroid (the Android
// workload, which isn't here). ToView wraps the native view in a Xamarin.Forms view, as the real one does.
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public delegate SizeRequest? GetDesiredSizeDelegate(NativeViewWrapperRenderer renderer, int widthConstraint, int heightConstraint);

    public delegate bool OnLayoutDelegate(NativeViewWrapperRenderer renderer, bool changed, int l, int t, int r, int b);

    public delegate bool OnMeasureDelegate(NativeViewWrapperRenderer renderer, int widthMeasureSpec, int heightMeasureSpec);

    public class NativeViewWrapper : View
    {
        public NativeViewWrapper(AView nativeView, GetDesiredSizeDelegate getDesiredSizeDelegate = null, OnLayoutDelegate onLayoutDelegate = null, OnMeasureDelegate onMeasureDelegate = null)
        {
            NativeView = nativeView;
            GetDesiredSizeDelegate = getDesiredSizeDelegate;
            OnLayoutDelegate = onLayoutDelegate;
            OnMeasureDelegate = onMeasureDelegate;
        }

        public AView NativeView { get; }
        public GetDesiredSizeDelegate GetDesiredSizeDelegate { get; }
        public OnLayoutDelegate OnLayoutDelegate { get; }
        public OnMeasureDelegate OnMeasureDelegate { get; }
    }

    public class NativeViewWrapperRenderer : ViewRenderer<NativeViewWrapper, AView>
    {
        public NativeViewWrapperRenderer(global::Android.Content.Context context) : base(context) { }
    }

    public static class LayoutExtensions
    {
        public static View ToView(this AView view, GetDesiredSizeDelegate getDesiredSizeDelegate = null, OnLayoutDelegate onLayoutDelegate = null, OnMeasureDelegate onMeasureDelegate = null)
        {
            return new NativeViewWrapper(view, getDesiredSizeDelegate, onLayoutDelegate, onMeasureDelegate);
        }
    }
}
