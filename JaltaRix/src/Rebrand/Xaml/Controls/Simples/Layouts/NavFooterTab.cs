using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Layouts
{
    /// <summary>
    /// One tab of the bottom navigation footer (icon over caption). IsSelected marks the tab of the
    /// page on screen; the footer sets it and recolours the tab's icon and caption.
    /// </summary>
    public class NavFooterTab : StackLayout
    {
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
            nameof(IsSelected),
            typeof(bool),
            typeof(NavFooterTab),
            false);

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public NavFooterTab()
        {
            Spacing = 4;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
