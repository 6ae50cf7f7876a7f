/*
 * Builds a search row in code: the project's SearchBar on the left and a horizontal group of three
 * SVG icons that can show notifications on the right. The search bar's four events are raised
 * again as this control's own events, and each icon's tap is raised again as ActionIcon1Event, 2
 * or 3. Icon images and sizes flow in through bindings that use this control as source. Whether
 * each icon shows is recomputed by UpdateIconVisibility whenever a resource id or a per-item
 * visibility flag changes, and the whole group also follows ActionIconsVisible.
 */
using System;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A search bar with up to three action icons on its right (filter, favourites/voicemail,
    /// sort). The search part is the SearchBar component, whose events are passed on; each icon
    /// shows while its ResourceId is set and ActionItemNIsVisible is true, and a tap raises
    /// ActionIconNEvent.
    /// </summary>
    public class ActionBar : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// ActionIconsVisible defaults to false, so the icon group stays hidden until something
        /// sets it, whatever the per-item settings say.
        /// </summary>
        public static readonly BindableProperty ActionIconsVisibleProperty = BindableProperty.Create(nameof(ActionIconsVisible), typeof(bool), typeof(ActionBar), false);
        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(ActionBar), "Search");

        /// <summary>
        /// Resource ids default to empty, and an icon with an empty id is hidden. The per-item
        /// IsVisible defaults of true therefore show nothing until an id is set.
        /// </summary>
        public static readonly BindableProperty ActionItem1ResourceIdProperty = BindableProperty.Create(nameof(ActionItem1ResourceId), typeof(string), typeof(ActionBar), string.Empty);
        /// <summary>
        /// Sizes default to 20 by 20 and reach the icon through bindings, so changing them takes
        /// effect without UpdateIconVisibility.
        /// </summary>
        public static readonly BindableProperty ActionItem1WidthProperty = BindableProperty.Create(nameof(ActionItem1Width), typeof(int), typeof(ActionBar), 20);
        public static readonly BindableProperty ActionItem1HeightProperty = BindableProperty.Create(nameof(ActionItem1Height), typeof(int), typeof(ActionBar), 20);
        public static readonly BindableProperty ActionItem1IsVisibleProperty = BindableProperty.Create(nameof(ActionItem1IsVisible), typeof(bool), typeof(ActionBar), true);

        public static readonly BindableProperty ActionItem2ResourceIdProperty = BindableProperty.Create(nameof(ActionItem2ResourceId), typeof(string), typeof(ActionBar), string.Empty);
        public static readonly BindableProperty ActionItem2WidthProperty = BindableProperty.Create(nameof(ActionItem2Width), typeof(int), typeof(ActionBar), 20);
        public static readonly BindableProperty ActionItem2HeightProperty = BindableProperty.Create(nameof(ActionItem2Height), typeof(int), typeof(ActionBar), 20);
        public static readonly BindableProperty ActionItem2IsVisibleProperty = BindableProperty.Create(nameof(ActionItem2IsVisible), typeof(bool), typeof(ActionBar), true);
        /// <summary>
        /// Only the second item has a notification flag; CreateIcon binds HasNotifications for that
        /// icon alone and gets null for the other two.
        /// </summary>
        public static readonly BindableProperty ActionItem2HasNotificationsProperty = BindableProperty.Create(nameof(ActionItem2HasNotifications), typeof(bool), typeof(ActionBar), false);

        public static readonly BindableProperty ActionItem3ResourceIdProperty = BindableProperty.Create(nameof(ActionItem3ResourceId), typeof(string), typeof(ActionBar), string.Empty);
        public static readonly BindableProperty ActionItem3WidthProperty = BindableProperty.Create(nameof(ActionItem3Width), typeof(int), typeof(ActionBar), 20);
        public static readonly BindableProperty ActionItem3HeightProperty = BindableProperty.Create(nameof(ActionItem3Height), typeof(int), typeof(ActionBar), 20);
        public static readonly BindableProperty ActionItem3IsVisibleProperty = BindableProperty.Create(nameof(ActionItem3IsVisible), typeof(bool), typeof(ActionBar), true);

        public bool ActionIconsVisible { get => (bool)GetValue(ActionIconsVisibleProperty); set => SetValue(ActionIconsVisibleProperty, value); }
        public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }

        public string ActionItem1ResourceId { get => (string)GetValue(ActionItem1ResourceIdProperty); set => SetValue(ActionItem1ResourceIdProperty, value); }
        public int ActionItem1Width { get => (int)GetValue(ActionItem1WidthProperty); set => SetValue(ActionItem1WidthProperty, value); }
        public int ActionItem1Height { get => (int)GetValue(ActionItem1HeightProperty); set => SetValue(ActionItem1HeightProperty, value); }
        public bool ActionItem1IsVisible { get => (bool)GetValue(ActionItem1IsVisibleProperty); set => SetValue(ActionItem1IsVisibleProperty, value); }

        public string ActionItem2ResourceId { get => (string)GetValue(ActionItem2ResourceIdProperty); set => SetValue(ActionItem2ResourceIdProperty, value); }
        public int ActionItem2Width { get => (int)GetValue(ActionItem2WidthProperty); set => SetValue(ActionItem2WidthProperty, value); }
        public int ActionItem2Height { get => (int)GetValue(ActionItem2HeightProperty); set => SetValue(ActionItem2HeightProperty, value); }
        public bool ActionItem2IsVisible { get => (bool)GetValue(ActionItem2IsVisibleProperty); set => SetValue(ActionItem2IsVisibleProperty, value); }
        public bool ActionItem2HasNotifications { get => (bool)GetValue(ActionItem2HasNotificationsProperty); set => SetValue(ActionItem2HasNotificationsProperty, value); }

        public string ActionItem3ResourceId { get => (string)GetValue(ActionItem3ResourceIdProperty); set => SetValue(ActionItem3ResourceIdProperty, value); }
        public int ActionItem3Width { get => (int)GetValue(ActionItem3WidthProperty); set => SetValue(ActionItem3WidthProperty, value); }
        public int ActionItem3Height { get => (int)GetValue(ActionItem3HeightProperty); set => SetValue(ActionItem3HeightProperty, value); }
        public bool ActionItem3IsVisible { get => (bool)GetValue(ActionItem3IsVisibleProperty); set => SetValue(ActionItem3IsVisibleProperty, value); }

        #endregion Bindable Properties

        public event Action<string> OnSearchComplete;
        public event Action OnSeachClear;
        public event Action OnSearchBarFocused;
        public event Action OnSearchBarUnfocused;

        public event EventHandler ActionIcon1Event;
        public event EventHandler ActionIcon2Event;
        public event EventHandler ActionIcon3Event;

        /// <summary>
        /// The inner search control. SearchActive reads from it and ClearSearchEntryText writes to
        /// it.
        /// </summary>
        private readonly SearchBar SearchBarControl;

        /// <summary>
        /// True while a search term is applied.
        /// </summary>
        public bool SearchActive => SearchBarControl.SearchActive;

        public ActionBar()
        {
            SearchBarControl = new SearchBar { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            // The binding's source is this control, not the binding context, so PlaceholderText
            // set on the ActionBar reaches the inner search bar. When unset, the placeholder is
            // "Search".
            SearchBarControl.SetBinding(SearchBar.PlaceholderTextProperty, new Binding(nameof(PlaceholderText), source: this));
            // Each forwarding lambda reads the outer event when it is raised, so handlers added
            // after construction are still called. With no handlers, the null-conditional call
            // does nothing.
            SearchBarControl.OnSearchComplete += term => OnSearchComplete?.Invoke(term);
            SearchBarControl.OnSearchClear += () => OnSeachClear?.Invoke();
            SearchBarControl.OnSearchBarFocused += () => OnSearchBarFocused?.Invoke();
            SearchBarControl.OnSearchBarUnfocused += () => OnSearchBarUnfocused?.Invoke();

            var icons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 16,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(8, 0, 0, 0)
            };
            // Group-level switch: while ActionIconsVisible is false the whole group is hidden,
            // even if individual icons are marked visible.
            icons.SetBinding(IsVisibleProperty, new Binding(nameof(ActionIconsVisible), source: this));
            // The order of these three Add calls fixes the children at indexes 0, 1 and 2, which
            // UpdateIconVisibility pairs with items 1, 2 and 3.
            icons.Children.Add(CreateIcon(ActionItem1ResourceIdProperty, ActionItem1WidthProperty, ActionItem1HeightProperty, ActionItem1IsVisibleProperty, null, (s, e) => ActionIcon1Event?.Invoke(s, e)));
            icons.Children.Add(CreateIcon(ActionItem2ResourceIdProperty, ActionItem2WidthProperty, ActionItem2HeightProperty, ActionItem2IsVisibleProperty, ActionItem2HasNotificationsProperty, (s, e) => ActionIcon2Event?.Invoke(s, e)));
            icons.Children.Add(CreateIcon(ActionItem3ResourceIdProperty, ActionItem3WidthProperty, ActionItem3HeightProperty, ActionItem3IsVisibleProperty, null, (s, e) => ActionIcon3Event?.Invoke(s, e)));

            Padding = new Thickness(16, 8);
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = { SearchBarControl, icons }
            };
            // Visibility is recomputed in code rather than bound because it depends on two
            // properties per icon. Width, height and notification changes are left out because
            // bindings already carry them.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == ActionItem1ResourceIdProperty.PropertyName || e.PropertyName == ActionItem1IsVisibleProperty.PropertyName
                    || e.PropertyName == ActionItem2ResourceIdProperty.PropertyName || e.PropertyName == ActionItem2IsVisibleProperty.PropertyName
                    || e.PropertyName == ActionItem3ResourceIdProperty.PropertyName || e.PropertyName == ActionItem3IsVisibleProperty.PropertyName)
                {
                    UpdateIconVisibility(icons);
                }
            };
            // Runs once during construction so the defaults apply at once. With every id empty,
            // all three icons start hidden.
            UpdateIconVisibility(icons);
        }

        /// <summary>
        /// Empties the search field and drops an applied search, as the clear button does.
        /// </summary>
        public void ClearSearchEntryText()
        {
            // Writes both values straight into the inner search control.
            SearchBarControl.SearchText = string.Empty;
            SearchBarControl.SearchActive = false;
        }

        private View CreateIcon(BindableProperty resourceId, BindableProperty width, BindableProperty height, BindableProperty isVisible, BindableProperty hasNotifications, EventHandler clicked)
        {
            var icon = new SVGIconWithNotification { VerticalOptions = LayoutOptions.Center };
            // Each binding names an ActionBar property and uses this control as source, so the
            // icon follows its ActionItemN values without a binding context.
            icon.SetBinding(SVGIconWithNotification.ResourceIdProperty, new Binding(resourceId.PropertyName, source: this));
            icon.SetBinding(SVGIconWithNotification.SVGIconWidthProperty, new Binding(width.PropertyName, source: this));
            icon.SetBinding(SVGIconWithNotification.SVGIconHeightProperty, new Binding(height.PropertyName, source: this));
            if (hasNotifications != null)
            {
                icon.SetBinding(SVGIconWithNotification.HasNotificationsProperty, new Binding(hasNotifications.PropertyName, source: this));
            }
            // The handler passed in raises the matching ActionIconNEvent with the sender and args
            // that the icon's event supplies.
            icon.SVGIconClickedEvent += clicked;
            // StyleId records the name of the icon's visibility property, for example
            // "ActionItem2IsVisible" for the second icon.
            icon.StyleId = isVisible.PropertyName;
            return icon;
        }

        private void UpdateIconVisibility(StackLayout icons)
        {
            // Current values are read on every call, and index i of both arrays matches child i.
            // For example, ActionItem2ResourceId "a.svg" with ActionItem2IsVisible true shows
            // child 1, while an empty id hides it even when IsVisible is true.
            var ids = new[] { ActionItem1ResourceId, ActionItem2ResourceId, ActionItem3ResourceId };
            var shown = new[] { ActionItem1IsVisible, ActionItem2IsVisible, ActionItem3IsVisible };
            // The loop runs to the child count, which is three here and matches the two
            // three-element arrays.
            for (int i = 0; i < icons.Children.Count; i++)
            {
                icons.Children[i].IsVisible = shown[i] && !string.IsNullOrEmpty(ids[i]);
            }
        }
    }
}
