/*
 * Plain View shown as a black block 300 units tall that fills the available width, with an 8-unit
 * vertical margin.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    public class VideoPlaceHolder : View
    {
        public VideoPlaceHolder()
        {
            this.HeightRequest = 300;
            this.HorizontalOptions = LayoutOptions.FillAndExpand; 
            this.BackgroundColor = Color.Black;
            this.Margin = new Thickness(0, 8);
        }
    }
}
