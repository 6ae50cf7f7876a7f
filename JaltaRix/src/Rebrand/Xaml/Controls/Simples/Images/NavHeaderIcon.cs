namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    /// <summary>
    /// A tappable icon in a navigation header (back arrow, info icon).
    /// </summary>
    public class NavHeaderIcon : SVGIconButton
    {
        public NavHeaderIcon()
        {
        }
    }
}
