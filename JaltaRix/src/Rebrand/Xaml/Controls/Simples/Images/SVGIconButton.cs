using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    /// <summary>
    /// An SVGIcon that can be tapped; each tap raises SVGIconClickedEvent with this icon as sender.
    /// </summary>
    public class SVGIconButton : SVGIcon
    {
        public event EventHandler SVGIconClickedEvent;

        public SVGIconButton()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => SVGIconClickedEvent?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
        }
    }
}
