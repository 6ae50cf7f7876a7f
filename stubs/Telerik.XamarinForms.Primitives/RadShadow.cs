// Stands in for Telerik UI for Xamarin (Telerik.XamarinForms.Primitives), which no registry here serves.
// Written from the app's callers (ChatBar, CreateCardPage): a content view that keeps its shadow settings;
// no shadow is drawn on this machine.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadShadow : ContentView
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color), typeof(Color), typeof(RadShadow), Color.Default);

        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(
            nameof(ShadowOpacity), typeof(double), typeof(RadShadow), 0d);

        public static readonly BindableProperty OffsetXProperty = BindableProperty.Create(
            nameof(OffsetX), typeof(double), typeof(RadShadow), 0d);

        public static readonly BindableProperty OffsetYProperty = BindableProperty.Create(
            nameof(OffsetY), typeof(double), typeof(RadShadow), 0d);

        public static readonly BindableProperty BlurRadiusProperty = BindableProperty.Create(
            nameof(BlurRadius), typeof(double), typeof(RadShadow), 0d);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double ShadowOpacity
        {
            get => (double)GetValue(ShadowOpacityProperty);
            set => SetValue(ShadowOpacityProperty, value);
        }

        public double OffsetX
        {
            get => (double)GetValue(OffsetXProperty);
            set => SetValue(OffsetXProperty, value);
        }

        public double OffsetY
        {
            get => (double)GetValue(OffsetYProperty);
            set => SetValue(OffsetYProperty, value);
        }

        public double BlurRadius
        {
            get => (double)GetValue(BlurRadiusProperty);
            set => SetValue(BlurRadiusProperty, value);
        }
    }
}
