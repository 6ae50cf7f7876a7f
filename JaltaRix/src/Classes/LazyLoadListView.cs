/*
 * A ListView that raises load-more events as the user nears either end of a bound IList. It also
 * tracks whether the last item is on screen, so ScrollToBottom can skip a scroll that is not
 * needed. ItemAppearing and ItemDisappearing, wired in the constructor, keep _isLastItemVisible
 * and _visibleLastItem current, and ScrollToBottom reads them. Items are compared by reference.
 * Exceptions in appearing and scrolling are reported through RaygunHelper and not rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace JaltaRix.Classes
{
	public class LazyLoadListView : ListView
    {
        public static readonly BindableProperty IsTopLazyLoadEnabledProperty = BindableProperty.Create(nameof(IsTopLazyLoadEnabled), typeof(bool), typeof(LazyLoadListView), default(bool), BindingMode.OneWay);
        public static readonly BindableProperty IsBottomLazyLoadEnabledProperty = BindableProperty.Create(nameof(IsBottomLazyLoadEnabled), typeof(bool), typeof(LazyLoadListView), default(bool), BindingMode.OneWay);

        public bool IsTopLazyLoadEnabled
        {
            get => (bool)GetValue(IsTopLazyLoadEnabledProperty);
            set => SetValue(IsTopLazyLoadEnabledProperty, value);
        }

        public bool IsBottomLazyLoadEnabled
        {
            get => (bool)GetValue(IsBottomLazyLoadEnabledProperty);
            set => SetValue(IsBottomLazyLoadEnabledProperty, value);
        }

        public event EventHandler OnBottomLoadMore;
        public event EventHandler OnTopLoadMore;

        private bool _isLastItemVisible;
        private object _visibleLastItem;

        /// <summary>
        /// Distance from either end at which a load event fires; the default of 1 means the second
        /// item at the top or the last item at the bottom.
        /// </summary>
        private int RemainingItemsThreshold;

        public LazyLoadListView() : base()
        {
            RemainingItemsThreshold = 1;
            BackgroundColor = Color.Transparent;

            ItemAppearing += OnItemAppearing;
            ItemDisappearing += OnItemDisappearing;

        }

        public void SetRemainingItemsThreshold(int value)
        {
            RemainingItemsThreshold = value;
        }

        /// <summary>
        /// Clears the flag only when the item leaving the screen is the current last item of the
        /// source.
        /// </summary>
        private void OnItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            var lastItem = GetLastItemInListView();
            if (e.Item == lastItem)
            {
                _isLastItemVisible = false;
            }
        }

        public void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // An ItemsSource that is not an IList leaves itemSource null, so neither load
                // event can fire.
                var itemSource = ItemsSource as IList;
                if (IsTopLazyLoadEnabled && OnTopLoadMore != null)
                {
                    int topThreshold = RemainingItemsThreshold;
                    // Fires when the item at index RemainingItemsThreshold appears; a source with
                    // no more items than the threshold throws here and ends in the catch below.
                    if (itemSource != null && e.Item == itemSource[topThreshold])
                    {
                        OnTopLoadMore.BeginInvoke(sender, e, null, null);
                    }
                }

                if (IsBottomLazyLoadEnabled && OnBottomLoadMore != null)
                {
                    // For 20 items and threshold 1 this is index 19, the last item; threshold 3
                    // gives index 17. An empty source gives -1, which throws into the catch.
                    int bottomThreshold = (itemSource?.Count ?? 0) - RemainingItemsThreshold;
                    if (itemSource != null && e.Item == itemSource[bottomThreshold])
                    {
                        OnBottomLoadMore.BeginInvoke(sender, e, null, null);
                    }
                }

                var lastItem = GetLastItemInListView();
                if (e.Item == lastItem)
                {
                    _isLastItemVisible = true;
                    _visibleLastItem = e.Item;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        public bool ScrollToBottom(ScrollToPosition position = ScrollToPosition.Start, bool animated = false)
        {
            try
            {
                // Skips scrolling only while the tracked item is still the source's last item;
                // after an append the last item differs and a real scroll happens.
                if (_isLastItemVisible && _visibleLastItem == GetLastItemInListView())
                {
                    return true;
                }

                var lastItem = GetLastItemInListView();
                if (lastItem != null)
                {
                    ScrollTo(lastItem, position, animated);
                    return true;
                }

                // False means there was no IList source or it was empty.
                return false;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private object GetLastItemInListView()
        {
            var itemSource = ItemsSource as IList;
            if (itemSource == null || itemSource.Count <= 0)
            {
                return null;
            }

            return itemSource[itemSource.Count - 1];
        }
    }
}
