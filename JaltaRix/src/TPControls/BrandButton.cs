/*
 * A button with white text on the hex colour #0A6968, rounded corners and no padding, margin or
 * text transform. SetIsEnabled switches it between that colour and light grey.
 */
using Xamarin.Forms;

namespace JaltaRix.TPControls
{
	public class BrandButton : Button
	{
		public BrandButton()
        {
			TextColor = Color.White;
            BackgroundColor = Color.FromHex("#0A6968");
            BorderColor = Color.FromHex("#0A6968");
            CornerRadius = 8;
            Padding = 0;
            Margin = 0;
            TextTransform = TextTransform.None;
        }

        /// <summary>
        /// Recolours the background and border and sets IsEnabled together. Setting IsEnabled alone
        /// leaves the colours unchanged.
        /// </summary>
        public void SetIsEnabled(bool value)
        {
            if(value)
            {
                BackgroundColor = Color.FromHex("#0A6968");
                BorderColor = Color.FromHex("#0A6968");
                IsEnabled = true;
            }
            else
            {
                BackgroundColor = Color.LightGray;
                BorderColor = Color.LightGray;
                IsEnabled = false;
            }
        }
    }
}
