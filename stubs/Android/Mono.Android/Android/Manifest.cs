// Stand-in for Mono.Android's Android.Manifest (the platform's permission names). No registry here serves
// Mono.Android.
using Android.Runtime;

namespace Android
{
    [Register("android/Manifest", DoNotGenerateAcw = true)]
    public sealed class Manifest : Java.Lang.Object
    {
        /// <summary>
        /// Only five permission names are defined here; Android's class lists many more.
        /// </summary>
        [Register("android/Manifest$permission", DoNotGenerateAcw = true)]
        public sealed class Permission : Java.Lang.Object
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string ReadMediaVideo = "android.permission.READ_MEDIA_VIDEO";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
