/*
 * Wraps a TPDropDown picker, named PickerSource in the markup, in a gray dropdown view. The view's
 * text, border color, height and spacing are bindable properties that default to two-way binding.
 * The constructor loads the markup and then exposes the inner picker through PickerControl. A tap
 * on the frame focuses the picker and raises OnFrameTapped, and Clear resets the selection. Both
 * send any exception to RaygunHelper in the background instead of throwing.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Pickers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GrayDropDown : ContentView
    {
        /// <summary>
        /// Raised with no arguments once focus has been requested on the picker after a frame tap.
        /// </summary>
        public event Action OnFrameTapped;

        public static readonly BindableProperty SelectedItemTextProperty = BindableProperty.Create(
            nameof(SelectedItemText),
            typeof(string),
            typeof(GrayDropDown),
            string.Empty,
            BindingMode.TwoWay);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor),
            typeof(Color),
            typeof(GrayDropDown),
            Color.Transparent,
            BindingMode.TwoWay);

        /// <summary>
        /// The default is one TPDropDown created once for the property, but each constructed view
        /// overwrites it with its own picker.
        /// </summary>
        public static readonly BindableProperty PickerControlProperty = BindableProperty.Create(
            nameof(PickerSource),
            typeof(TPDropDown),
            typeof(GrayDropDown),
            new TPDropDown(),
            BindingMode.TwoWay);

        public static readonly BindableProperty PickerHeightProperty = BindableProperty.Create(
            nameof(PickerHeight),
            typeof(int),
            typeof(GrayDropDown),
            40,
            BindingMode.TwoWay);

        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(
            nameof(Spacing),
            typeof(int),
            typeof(GrayDropDown),
            10,
            BindingMode.TwoWay);

        public string SelectedItemText
        {
            get { return (string)GetValue(SelectedItemTextProperty); }
            set { SetValue(SelectedItemTextProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public TPDropDown PickerControl
        {
            get { return (TPDropDown)GetValue(PickerControlProperty); }
            set { SetValue(PickerControlProperty, value); }
        }

        public int PickerHeight
        {
            get { return (int)GetValue(PickerHeightProperty); }
            set { SetValue(PickerHeightProperty, value); }
        }

        public int Spacing
        {
            get { return (int)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        public object PickerSelectedItem;
        public GrayDropDown()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because PickerSource is only assigned once the
            // markup has loaded.
            PickerControl = PickerSource;
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the picker commits a selection only when the user finishes with it, not
                // at each scroll step.
                PickerSource.On<iOS>().SetUpdateMode(Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished);
            }
            
        }

        private void PickerFrame_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Focusing the picker opens it, so OnFrameTapped subscribers run after focus has
                // been requested.
                PickerSource.Focus();
                OnFrameTapped?.Invoke();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void Clear()
        {
            try
            {
                // -1 is the picker's index for no selection.
                PickerSource.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
