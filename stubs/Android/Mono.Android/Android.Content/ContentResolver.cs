// Stand-in for Mono.Android's Android.Content.ContentResolver and Android.Database.ICursor (the device's content
// providers). No registry here serves Mono.Android. No content provider is installed on this machine, so a query
// answers null and a type lookup answers null, as Android does for an authority it does not know.
using System;
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/ContentResolver", DoNotGenerateAcw = true)]
    public class ContentResolver : Java.Lang.Object
    {
        readonly Context context;

        public ContentResolver(Context context) { this.context = context; }

        public string GetType(Android.Net.Uri url)
        {
            if (url == null) throw new ArgumentNullException(nameof(url));
            return null;
        }

        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            return null;
        }
    }
}

namespace Android.Database
{
    [Register("android/database/Cursor", "", "Android.Database.ICursorInvoker")]
    public interface ICursor : IJavaObject, IDisposable
    {
        int Count { get; }
        void Close();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        bool MoveToFirst();
    }
}
