// Stand-in for Mono.Android's Android.Widget types used by the app (layouts, text views, toasts, notification
// layouts). No registry here serves Mono.Android and there is no screen: widgets keep the values set on them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    [Register("android/widget/FrameLayout", DoNotGenerateAcw = true)]
    public class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    [Register("android/widget/TextView", DoNotGenerateAcw = true)]
    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }

        public virtual string Text { get; set; } = string.Empty;

        public virtual ImeAction ImeOptions { get; set; }
    }

    [Register("android/widget/EditText", DoNotGenerateAcw = true)]
    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    [Register("android/widget/Toast", DoNotGenerateAcw = true)]
    public class Toast : Java.Lang.Object
    {
        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }
        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        /// <summary>No screen here: the toast's text goes to the trace listeners.</summary>
        public virtual void Show() => Trace.WriteLine("Toast: " + Text);
    }

    /// <summary>A layout shown in another process (a notification); it keeps the texts and click intents set on its views.</summary>
    [Register("android/widget/RemoteViews", DoNotGenerateAcw = true)]
    public class RemoteViews : Java.Lang.Object
    {
        readonly Dictionary<int, string> texts = new Dictionary<int, string>();
        readonly Dictionary<int, PendingIntent> clicks = new Dictionary<int, PendingIntent>();

        public RemoteViews(string packageName, int layoutId)
        {
            Package = packageName;
            LayoutId = layoutId;
        }

        public string Package { get; }
        public int LayoutId { get; }

        public void SetTextViewText(int viewId, string text) => texts[viewId] = text;

        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) => clicks[viewId] = pendingIntent;
    }
}
