/*
 * The outlined counterpart of BrandButton: a white fill with text and a 2-unit border in #0A6968,
 * rounded corners and no padding. SetIsEnabled recolours it as it toggles IsEnabled.
 */
using Xamarin.Forms;

namespace JaltaRix.TPControls
{
	public class InverseBrandButton : Button
	{
		public InverseBrandButton()
		{
			TextColor = Color.FromHex("#0A6968");
            BackgroundColor = Color.White;
            BorderColor = Color.FromHex("#0A6968");
            CornerRadius = 8;
            Padding = 0;
			Margin = 0;
            BorderWidth = 2;
            TextTransform = TextTransform.None;
        }

        /// <summary>
        /// Disabling greys only the text and border and leaves the background as it is. Enabling
        /// sets the background back to white.
        /// </summary>
        public void SetIsEnabled(bool value)
        {
            if (value)
            {
                BackgroundColor = Color.White;
                BorderColor = Color.FromHex("#0A6968");
                TextColor = Color.FromHex("#0A6968");
                IsEnabled = true;
            }
            else
            {
                TextColor = Color.LightGray;
                BorderColor = Color.LightGray;
                IsEnabled = false;
            }
        }
    }
}
