/*
 * Wraps a BoxView so XAML can set its fill and rounding through two bindable properties. Each
 * property's change callback copies the new value onto the BoxView's own Color or CornerRadius, so
 * the drawn box follows whatever is bound.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// A rounded, filled rectangle placed behind a grid row's content as its bubble.
    /// </summary>
    public class RoundedLabel : BoxView
    {
        public static readonly BindableProperty RoundedLabelBackgroundColorProperty = BindableProperty.Create(
            nameof(RoundedLabelBackgroundColor),
            typeof(Color),
            typeof(RoundedLabel),
            Color.Transparent,
            propertyChanged: (bindable, oldValue, newValue) => ((RoundedLabel)bindable).Color = (Color)newValue);

        public Color RoundedLabelBackgroundColor
        {
            get => (Color)GetValue(RoundedLabelBackgroundColorProperty);
            set => SetValue(RoundedLabelBackgroundColorProperty, value);
        }

        /// <summary>
        /// The single double becomes a uniform CornerRadius, so a value of 12 rounds all four
        /// corners by 12.
        /// </summary>
        public static readonly BindableProperty RoundedLabelCornerRadiusProperty = BindableProperty.Create(
            nameof(RoundedLabelCornerRadius),
            typeof(double),
            typeof(RoundedLabel),
            0d,
            propertyChanged: (bindable, oldValue, newValue) => ((RoundedLabel)bindable).CornerRadius = new CornerRadius((double)newValue));

        public double RoundedLabelCornerRadius
        {
            get => (double)GetValue(RoundedLabelCornerRadiusProperty);
            set => SetValue(RoundedLabelCornerRadiusProperty, value);
        }

        public RoundedLabel()
        {
            // Change callbacks run only when a value changes, so the Transparent default is copied
            // onto Color here by hand.
            Color = RoundedLabelBackgroundColor;
        }
    }
}
