using JaltaRix.Rebrand.Xaml.Controls.Simples.Shapes;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    /// <summary>
    /// The gray circle drawn behind a feature icon; the same circle as EmptyCircleBackground.
    /// </summary>
    public class CircleBgTemplate : EmptyCircleBackground
    {
        public CircleBgTemplate()
        {
        }
    }
}
