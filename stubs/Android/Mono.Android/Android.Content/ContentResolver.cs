// Stand-in for Mono.Android's Android.Content.ContentResolver, ContentProvider and Android.Database.ICursor (the
// device's content providers). No registry here serves Mono.Android. The resolver hands a query to the provider of
// the URI's authority; no content provider is installed on this machine, so the plain resolver finds none and
// answers null, as Android does for an authority it does not know. Android's test resolver
// (Android.Test.Mock.MockContentResolver) takes providers by authority.
using System;
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/ContentResolver", DoNotGenerateAcw = true)]
    public class ContentResolver : Java.Lang.Object
    {
        readonly Context context;

        public ContentResolver(Context context) { this.context = context; }

        /// <summary>The provider that serves the authority; none is installed here.</summary>
        protected virtual ContentProvider AcquireProvider(string authority) => null;

        public string GetType(Android.Net.Uri url)
        {
            if (url == null) throw new ArgumentNullException(nameof(url));
            return AcquireProvider(url.Authority)?.GetType(url);
        }

        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            return AcquireProvider(uri.Authority)?.Query(uri, projection, selection, selectionArgs, sortOrder);
        }
    }

    [Register("android/content/ContentProvider", DoNotGenerateAcw = true)]
    public abstract class ContentProvider : Java.Lang.Object
    {
        public abstract Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);

        public abstract string GetType(Android.Net.Uri uri);
    }
}

namespace Android.Test.Mock
{
    /// <summary>Android's resolver for tests: it serves the providers added to it, by authority.</summary>
    [Register("android/test/mock/MockContentResolver", DoNotGenerateAcw = true)]
    public class MockContentResolver : Android.Content.ContentResolver
    {
        readonly System.Collections.Generic.Dictionary<string, Android.Content.ContentProvider> providers =
            new System.Collections.Generic.Dictionary<string, Android.Content.ContentProvider>();

        public MockContentResolver() : base(null) { }

        public void AddProvider(string name, Android.Content.ContentProvider provider) => providers[name] = provider;

        protected override Android.Content.ContentProvider AcquireProvider(string authority) =>
            authority != null && providers.TryGetValue(authority, out var provider) ? provider : null;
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

    /// <summary>Android's in-memory cursor: rows added with AddRow under the given column names.</summary>
    [Register("android/database/MatrixCursor", DoNotGenerateAcw = true)]
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly System.Collections.Generic.List<object[]> rows = new System.Collections.Generic.List<object[]>();
        int position = -1;
        bool closed;

        public MatrixCursor(string[] columnNames) { columns = columnNames ?? throw new ArgumentNullException(nameof(columnNames)); }

        public void AddRow(object[] columnValues)
        {
            if (columnValues == null || columnValues.Length != columns.Length)
                throw new Java.Lang.IllegalArgumentException("columnNames.length = " + columns.Length + ", columnValues.length = " + columnValues?.Length);
            rows.Add(columnValues);
        }

        public int Count => rows.Count;

        public bool IsClosed => closed;

        public void Close() => closed = true;

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public int GetColumnIndexOrThrow(string columnName)
        {
            int index = GetColumnIndex(columnName);
            if (index < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
            return index;
        }

        public string GetString(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
                throw new CursorIndexOutOfBoundsException("Index " + position + " requested, with a size of " + rows.Count);
            return rows[position][columnIndex]?.ToString();
        }

        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }
    }

    [Register("android/database/CursorIndexOutOfBoundsException", DoNotGenerateAcw = true)]
    public class CursorIndexOutOfBoundsException : Java.Lang.RuntimeException
    {
        public CursorIndexOutOfBoundsException(string message) : base(message) { }
    }
}
