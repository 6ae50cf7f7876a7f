/*
 * A navigation menu row whose title, icon, badge and title styling are exposed as bindable
 * properties, so a parent page or view model can set them in XAML or through bindings. Each CLR
 * property reads and writes its matching BindableProperty, so a binding and a direct assignment
 * share one stored value. A private tap handler re-raises ItemTappedEvent so callers can react to
 * the row being tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NavMenuItem : ContentView
{
    /// <summary>
    /// The default "ItemTitle" is literal text shown until a title is set. Every property here is
    /// TwoWay, so changes made on the control flow back to the bound source.
    /// </summary>
    public static readonly BindableProperty ItemTitleProperty = BindableProperty.Create(
        nameof(ItemTitle),
        typeof(string),
        typeof(NavMenuItem),
        "ItemTitle",
        Xamarin.Forms.BindingMode.TwoWay);

    public static readonly BindableProperty IconResourceIdProperty = BindableProperty.Create(
        nameof(IconResourceId),
        typeof(string),
        typeof(NavMenuItem),
        string.Empty,
        Xamarin.Forms.BindingMode.TwoWay);

    /// <summary>
    /// The count is a string and its visibility is a separate flag, so setting a count does not
    /// show the badge by itself.
    /// </summary>
    public static readonly BindableProperty BadgeCountProperty = BindableProperty.Create(
        nameof(BadgeCount),
        typeof(string),
        typeof(NavMenuItem),
        string.Empty,
        Xamarin.Forms.BindingMode.TwoWay);

    public static readonly BindableProperty BadgeCountIsVisibleProperty = BindableProperty.Create(
        nameof(BadgeCountIsVisible),
        typeof(bool),
        typeof(NavMenuItem),
        false,
        Xamarin.Forms.BindingMode.TwoWay);

    /// <summary>
    /// This fixed hex colour is the title colour when nothing sets or binds one.
    /// </summary>
    public static readonly BindableProperty ItemTitleColorProperty = BindableProperty.Create(
        nameof(ItemTitleColor),
        typeof(Xamarin.Forms.Color),
        typeof(NavMenuItem),
        Xamarin.Forms.Color.FromHex("#212226"),
        Xamarin.Forms.BindingMode.TwoWay);

    public static readonly BindableProperty ItemTitleAttributesProperty = BindableProperty.Create(
        nameof(ItemTitleAttributes),
        typeof(Xamarin.Forms.FontAttributes),
        typeof(NavMenuItem),
        Xamarin.Forms.FontAttributes.None,
        Xamarin.Forms.BindingMode.TwoWay);

    public static readonly BindableProperty ItemFontFamilyProperty = BindableProperty.Create(
        nameof(ItemFontFamily),
        typeof(string),
        typeof(NavMenuItem),
        "Roboto",
        Xamarin.Forms.BindingMode.TwoWay);

    public string ItemTitle
    {
        get => (string)GetValue(ItemTitleProperty);
        set => SetValue(ItemTitleProperty, value);
    }

    public string IconResourceId
    {
        get => (string)GetValue(IconResourceIdProperty);
        set => SetValue(IconResourceIdProperty, value);
    }

    public string BadgeCount
    {
        get => (string)GetValue(BadgeCountProperty);
        set => SetValue(BadgeCountProperty, value);
    }

    public bool BadgeCountIsVisible
    {
        get => (bool)GetValue(BadgeCountIsVisibleProperty);
        set => SetValue(BadgeCountIsVisibleProperty, value);
    }

    public Xamarin.Forms.Color ItemTitleColor
    {
        get => (Xamarin.Forms.Color)GetValue(ItemTitleColorProperty);
        set => SetValue(ItemTitleColorProperty, value);
    }

    public Xamarin.Forms.FontAttributes ItemTitleAttributes
    {
        get => (Xamarin.Forms.FontAttributes)GetValue(ItemTitleAttributesProperty);
        set => SetValue(ItemTitleAttributesProperty, value);
    }

    public string ItemFontFamily
    {
        get => (string)GetValue(ItemFontFamilyProperty);
        set => SetValue(ItemFontFamilyProperty, value);
    }

    public NavMenuItem()
    {
        // Loads the compiled XAML, so it must run before any named child element is used.
        InitializeComponent();
    }

    public event EventHandler ItemTappedEvent;

    /// <summary>
    /// The null-conditional invoke ignores a tap when nobody subscribed. The sender is passed on
    /// unchanged, so it is whatever raised this handler, not necessarily this NavMenuItem.
    /// </summary>
    private void NavMenuItem_ItemTappedEvent(object sender, EventArgs e)
        => ItemTappedEvent?.Invoke(sender, e);
}
