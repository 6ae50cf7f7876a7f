// Stands in for Xamarin.CommunityToolkit, which no registry here serves.
// Written from the app's callers (XAML xct:ShadowEffect.* and SetValue(ShadowEffect.*Property) in the
// calendar, onboarding and plan pages): attached properties that keep a view's shadow settings. Their
// defaults mean "no shadow" (ComparePlansPage relies on that); no shadow is drawn on this machine.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class ShadowEffect
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached(
            "Color", typeof(Color), typeof(ShadowEffect), Color.Default);

        public static readonly BindableProperty OpacityProperty = BindableProperty.CreateAttached(
            "Opacity", typeof(double), typeof(ShadowEffect), 0d);

        public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached(
            "Radius", typeof(double), typeof(ShadowEffect), 0d);

        public static readonly BindableProperty OffsetYProperty = BindableProperty.CreateAttached(
            "OffsetY", typeof(double), typeof(ShadowEffect), 0d);

        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);

        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);

        public static double GetOpacity(BindableObject view) => (double)view.GetValue(OpacityProperty);

        public static void SetOpacity(BindableObject view, double value) => view.SetValue(OpacityProperty, value);

        public static double GetRadius(BindableObject view) => (double)view.GetValue(RadiusProperty);

        public static void SetRadius(BindableObject view, double value) => view.SetValue(RadiusProperty, value);

        public static double GetOffsetY(BindableObject view) => (double)view.GetValue(OffsetYProperty);

        public static void SetOffsetY(BindableObject view, double value) => view.SetValue(OffsetYProperty, value);
    }
}
