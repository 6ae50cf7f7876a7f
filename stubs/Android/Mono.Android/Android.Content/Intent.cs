// Stand-in for Mono.Android's Android.Content.Intent, ClipData and ActivityFlags (messages between app parts on the
// device). No registry here serves Mono.Android. An intent keeps what is put in it.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        ClearTask = 0x8000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    [Register("android/content/Intent", DoNotGenerateAcw = true)]
    public class Intent : Java.Lang.Object
    {
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri) : this(action) { Data = uri; }

        /// <summary>
        /// The packageContext is ignored and only the class is kept in ComponentType, whereas
        /// Android's Intent builds a component name from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        protected Intent(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public ClipData ClipData { get; set; }

        /// <summary>The activity or service class the intent names, when it names one.</summary>
        public Type ComponentType { get; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.extras[ExtraIntent] = target;
            chooser.extras[ExtraTitle] = title;
            return chooser;
        }

        /// <summary>
        /// Setting the type here leaves Data as it was, unlike Android, whose setType clears any
        /// data set before.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, long value) { extras[name] = value; return this; }

        public bool HasExtra(string name) => extras.ContainsKey(name);

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;

        public long GetLongExtra(string name, long defaultValue) => extras.TryGetValue(name, out var v) && v is long l ? l : defaultValue;
    }

    [Register("android/content/ClipData", DoNotGenerateAcw = true)]
    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items = new List<Item>();

        /// <summary>
        /// The label and MIME types are dropped and only the item is stored, whereas Android's
        /// ClipData keeps them in its description.
        /// </summary>
        public ClipData(string label, string[] mimeTypes, Item item)
        {
            items.Add(item ?? throw new ArgumentNullException(nameof(item)));
        }

        public int ItemCount => items.Count;

        public void AddItem(Item item) => items.Add(item ?? throw new ArgumentNullException(nameof(item)));

        public Item GetItemAt(int index) => items[index];

        [Register("android/content/ClipData$Item", DoNotGenerateAcw = true)]
        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri) { Uri = uri; }

            public Android.Net.Uri Uri { get; }
        }
    }

    [Register("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }

        public abstract void OnReceive(Context context, Intent intent);
    }
}
