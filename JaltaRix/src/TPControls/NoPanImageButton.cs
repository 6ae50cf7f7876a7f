using Xamarin.Forms;

namespace JaltaRix.TPControls
{
    /// <summary>
    /// An image button inside scrolling rows (voice note play button, message flags), kept as its
    /// own type so a platform renderer can let pan gestures pass to the list. ImageColor is the
    /// image's tint, ImageRotation turns only the image, and ScaleImageToFit fits the image into
    /// the button.
    /// </summary>
    public class NoPanImageButton : ImageButton
    {
        public static readonly BindableProperty ImageColorProperty = BindableProperty.Create(
            nameof(ImageColor), typeof(Color), typeof(NoPanImageButton), Color.Default);

        public Color ImageColor
        {
            get => (Color)GetValue(ImageColorProperty);
            set => SetValue(ImageColorProperty, value);
        }

        public static readonly BindableProperty ImageRotationProperty = BindableProperty.Create(
            nameof(ImageRotation), typeof(double), typeof(NoPanImageButton), 0d);

        public double ImageRotation
        {
            get => (double)GetValue(ImageRotationProperty);
            set => SetValue(ImageRotationProperty, value);
        }

        public static readonly BindableProperty ScaleImageToFitProperty = BindableProperty.Create(
            nameof(ScaleImageToFit), typeof(bool), typeof(NoPanImageButton), false,
            propertyChanged: (bindable, oldValue, newValue) => ((NoPanImageButton)bindable).Aspect = (bool)newValue ? Aspect.AspectFit : Aspect.AspectFill);

        public bool ScaleImageToFit
        {
            get => (bool)GetValue(ScaleImageToFitProperty);
            set => SetValue(ScaleImageToFitProperty, value);
        }

        public NoPanImageButton()
        {
        }
    }
}
