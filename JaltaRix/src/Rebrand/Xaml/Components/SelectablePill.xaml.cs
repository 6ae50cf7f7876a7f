/*
 * A tappable pill view that toggles a selected state on each tap, fills its frame with the pill
 * color when selected and white otherwise, and then raises a parameterless event. The constructor
 * queues a main-thread step that swaps the default color for an app resource and copies the color
 * to the border and the text to the label. No property-changed handler is shown, so later changes
 * to PillColor or PillText do not update the frame or label.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectablePill : ContentView
    {
        #region Properties
        public static readonly BindableProperty PillColorProperty = BindableProperty.Create(nameof(PillColor), typeof(Color), typeof(SelectablePill), Color.LightBlue);

        public Color PillColor
        {
            get
            {
                return (Color)GetValue(PillColorProperty);
            }
            set
            {
                SetValue(PillColorProperty, value);
            }
        }
        public static readonly BindableProperty PillTextProperty = BindableProperty.Create(nameof(PillText), typeof(string), typeof(SelectablePill), string.Empty);

        public string PillText
        {
            get
            {
                return (string)GetValue(PillTextProperty);
            }
            set
            {
                SetValue(PillTextProperty, value);
            }
        }
        public static readonly BindableProperty PillSelectedProperty = BindableProperty.Create(nameof(PillSelected), typeof(bool), typeof(SelectablePill), false);

        public bool PillSelected
        {
            get
            {
                return (bool)GetValue(PillSelectedProperty);
            }
            set
            {
                SetValue(PillSelectedProperty, value);
            }
        }

       
        /// <summary>
        /// Raised after every tap, once the selected flag has been flipped; it carries no
        /// arguments, so handlers read PillSelected.
        /// </summary>
        public event Action OnPillTapped;
        #endregion
        public SelectablePill()
        {
            InitializeComponent();

            // The queued step runs after the constructor has returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.Resources.TryGetValue("SecondaryLightBlue", out var lightBlue);

                // Any color equal to the default Color.LightBlue, whether left at the default or
                // set explicitly, is replaced by the "SecondaryLightBlue" resource.
                if(PillColor == Color.LightBlue)
                {
                    PillColor = (Color)lightBlue;

                }

                PillFrame.BorderColor = PillColor;
                PillLabel.Text = PillText;
            });
        }

        private void PillTapped(object sender, EventArgs e)
        {
            // Flipping the flag first means SelectPill receives the new state, for example false
            // becomes true and the frame fills.
            PillSelected = !PillSelected;
            SelectPill(PillSelected);
            OnPillTapped?.Invoke();
        }

        public void SelectPill(bool isSelected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Selected fills with PillColor; unselected reverts to white while the border
                // keeps PillColor.
                PillFrame.BackgroundColor = isSelected ? PillColor : Color.White;
                PillSelected = isSelected;
            });
        }

    }
}
