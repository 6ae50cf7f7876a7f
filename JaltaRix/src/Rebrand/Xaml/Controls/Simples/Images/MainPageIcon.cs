namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    /// <summary>
    /// The large feature icon in the middle of an empty or welcome page.
    /// </summary>
    public class MainPageIcon : SVGIcon
    {
        public MainPageIcon()
        {
        }
    }
}
