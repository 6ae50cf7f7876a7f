using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    /// <summary>
    /// Shows one of the app's SVG icons, named by its file name in ResourceId (e.g.
    /// "arrow-left-purple.svg"), as an image of that file. BrushColor is the colour the icon is
    /// meant to be drawn in.
    /// </summary>
    public class SVGIcon : ContentView
    {
        public static readonly BindableProperty ResourceIdProperty = BindableProperty.Create(
            nameof(ResourceId),
            typeof(string),
            typeof(SVGIcon),
            string.Empty,
            propertyChanged: OnResourceIdChanged);

        public string ResourceId
        {
            get => (string)GetValue(ResourceIdProperty);
            set => SetValue(ResourceIdProperty, value);
        }

        public static readonly BindableProperty BrushColorProperty = BindableProperty.Create(
            nameof(BrushColor),
            typeof(Color),
            typeof(SVGIcon),
            Color.Default);

        public Color BrushColor
        {
            get => (Color)GetValue(BrushColorProperty);
            set => SetValue(BrushColorProperty, value);
        }

        /// <summary>
        /// The image that shows the icon file.
        /// </summary>
        protected readonly Image IconImage;

        public SVGIcon()
        {
            Padding = 0;
            IconImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                InputTransparent = true
            };
            Content = IconImage;
        }

        static void OnResourceIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var icon = (SVGIcon)bindable;
            var resourceId = newValue as string;
            icon.IconImage.Source = string.IsNullOrWhiteSpace(resourceId) ? null : ImageSource.FromFile(resourceId);
        }
    }
}
