using System;
using System.Collections;
using Xamarin.Forms;

namespace JaltaRix.Classes
{
    /// <summary>
    /// A list that asks for more rows when its last row comes on screen: pages subscribe to
    /// LoadMoreCommand while the server has further pages and unsubscribe once all are loaded.
    /// </summary>
    public class InfiniteListView : ListView
    {
        public event EventHandler LoadMoreCommand;

        public InfiniteListView()
        {
            ItemAppearing += InfiniteListView_ItemAppearing;
        }

        private void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (ItemsSource is IList items && items.Count > 0 && e.Item == items[items.Count - 1])
            {
                LoadMoreCommand?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
