// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init, ExportRenderer,
// FormsAppCompatActivity. No registry here serves a usable build: the served Xamarin.Forms package ships it only for
// MonoAndroid (the Android workload, which isn't here). On this machine the phone host (stubs/PhoneHost) sets
// Xamarin.Forms' platform services; Init here records the activity.
using System;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity ?? throw new ArgumentNullException(nameof(activity));
            IsInitialized = true;
        }
    }

    /// <summary>Names the Android renderer for a Xamarin.Forms element type.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
            Handler = handler;
            Target = target;
        }

        internal Type Handler { get; }

        internal Type Target { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        public FormsAppCompatActivity() { }

        Xamarin.Forms.Application application;

        /// <summary>Shows the app in this activity: it becomes the current Xamarin.Forms application.</summary>
        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            if (Xamarin.Forms.Application.Current != application)
                Xamarin.Forms.Application.Current = application;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Xamarin.Forms.Color self)
        {
            byte Channel(double value) => (byte)Math.Round(Math.Clamp(value, 0, 1) * 255);
            return new global::Android.Graphics.Color(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));
        }
    }
}
