namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    /// <summary>
    /// The icon of a tab in the bottom navigation footer; the footer recolours it through
    /// BrushColor when the tab is selected.
    /// </summary>
    public class NavFooterIcon : SVGIcon
    {
        public NavFooterIcon()
        {
        }
    }
}
