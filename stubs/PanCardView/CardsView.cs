// Stands in for the CardsView package (PanCardView), which no registry here serves.
// Written from the app's callers (PurchaseSubscriptionPage, ComparePlansPage, IntroPopupPage,
// UserOnboardingPage, App): a view that shows the card for the selected item, made from ItemTemplate with
// the item as its binding context. Moving to another card (SelectedIndex, a new ItemsSource, or a
// horizontal pan on the view, which is a swipe) raises ItemDisappearing for the old card, ItemAppearing
// and ItemAppeared for the new one; a swipe then raises ItemSwiped (Left = to the next card).
using System;
using System.Collections;
using System.Collections.Specialized;
using PanCardView.Enums;
using PanCardView.EventArgs;
using Xamarin.Forms;

namespace PanCardView
{
    public delegate void CardsViewEventHandler<TArgs>(CardsView view, TArgs args);

    public class CardsView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(CardsView),
            propertyChanged: (b, o, n) => ((CardsView)b).OnItemsSourceChanged((IList)o, (IList)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView));

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(CardsView), 0,
            coerceValue: (b, v) => ((CardsView)b).CoerceIndex((int)v),
            propertyChanged: (b, o, n) => ((CardsView)b).ShowSelected());

        public static readonly BindableProperty IsCyclicalProperty = BindableProperty.Create(
            nameof(IsCyclical), typeof(bool), typeof(CardsView), false);

        private object _shownItem;
        private int _shownIndex = -1;
        private double _panX;

        public CardsView()
        {
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        public event CardsViewEventHandler<ItemAppearingEventArgs> ItemAppearing;
        public event CardsViewEventHandler<ItemAppearedEventArgs> ItemAppeared;
        public event CardsViewEventHandler<ItemDisappearingEventArgs> ItemDisappearing;
        public event CardsViewEventHandler<ItemSwipedEventArgs> ItemSwiped;

        /// <summary>Nothing to set up on this machine; kept because the app calls it at start.</summary>
        public static void Init()
        {
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public bool IsCyclical
        {
            get => (bool)GetValue(IsCyclicalProperty);
            set => SetValue(IsCyclicalProperty, value);
        }

        private int Count => ItemsSource?.Count ?? 0;

        private int CoerceIndex(int index)
        {
            int count = Count;
            if (count == 0)
                return index;
            if (IsCyclical)
                return ((index % count) + count) % count;
            return index < 0 ? 0 : index >= count ? count - 1 : index;
        }

        private void OnItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnCollectionChanged;
            OnCollectionChanged(this, null);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int index = CoerceIndex(SelectedIndex);
            if (index != SelectedIndex)
                SelectedIndex = index;
            else
                ShowSelected();
        }

        private void ShowSelected()
        {
            int index = SelectedIndex;
            object item = index >= 0 && index < Count ? ItemsSource[index] : null;
            if (index == _shownIndex && Equals(item, _shownItem))
                return;

            if (_shownItem != null)
                ItemDisappearing?.Invoke(this, new ItemDisappearingEventArgs(_shownIndex));

            _shownItem = item;
            _shownIndex = item == null ? -1 : index;
            if (item == null)
            {
                Content = null;
                return;
            }

            ItemAppearing?.Invoke(this, new ItemAppearingEventArgs(index));
            Content = CreateCard(item);
            ItemAppeared?.Invoke(this, new ItemAppearedEventArgs(index));
        }

        private View CreateCard(object item)
        {
            DataTemplate template = ItemTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            object content = template?.CreateContent();
            View card = content as View ?? (content as ViewCell)?.View;
            if (card != null)
                card.BindingContext = item;
            return card;
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Started)
                _panX = 0;
            else if (e.StatusType == GestureStatus.Running)
                _panX = e.TotalX;
            else if (e.StatusType == GestureStatus.Completed)
                Swipe(_panX);
        }

        // A pan further than a third of the view's width (or any pan before the view has a size) moves
        // one card: leftwards to the next, rightwards to the previous.
        private void Swipe(double distance)
        {
            double threshold = Width > 0 ? Width / 3 : 0;
            if (Math.Abs(distance) <= threshold || distance == 0)
                return;

            ItemSwipeDirection direction = distance < 0 ? ItemSwipeDirection.Left : ItemSwipeDirection.Right;
            int before = SelectedIndex;
            SelectedIndex = before + (direction == ItemSwipeDirection.Left ? 1 : -1);
            if (SelectedIndex != before)
                ItemSwiped?.Invoke(this, new ItemSwipedEventArgs(direction, SelectedIndex));
        }
    }

    public class CarouselView : CardsView
    {
    }
}
