/*
 * Code-behind for a XAML-compiled ContentView whose constructor only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Shapes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyCircleBackground : Xamarin.Forms.ContentView
    {
        public EmptyCircleBackground()
        {
            InitializeComponent();
        }
    }
}
