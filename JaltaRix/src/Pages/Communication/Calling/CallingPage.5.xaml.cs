/*
 * Builds the page for a calling screen and, in code, the row view for a single call entry. The
 * constructor loads the XAML-defined page, and CreateCallItemView assembles a 70-high row from
 * nested StackLayouts: a direction icon, the caller name and optional thread subject, a date, a
 * chevron image, and a one-unit divider. Each binding in the row resolves against the row's
 * BindingContext, so that object must expose Direction, UserID, IsMissedCall, ThreadSubject and
 * CreatedWhen. Colours and converters come from FindStaticResource, which looks in the page's
 * resources before the application's.
 */
using JaltaRix.TPControls;
using JaltaRix.ViewModels.VideoCalling;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingPage : ViewModelContentPage<CallingPageViewModel>
    {
        public CallingPage() : base(false)
        {
            // InitializeComponent must run first so the XAML-declared resources and elements exist
            // before the page is configured or rows are built.
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetHideSmallTitle(false);
        }

        /// <summary>
        /// Page-level resources win over application-level entries with the same key. The result is
        /// cast at each call site, so a key holding a value of another type fails with an
        /// InvalidCastException there.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // Resources is checked for null so a page without its own dictionary goes straight to
            // the application lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Every call returns a new, independent view tree, so each row gets its own triggers,
        /// bindings and visual states.
        /// </summary>
        private View CreateCallItemView()
        {
            var item = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(30, 0, 0, 0),
                HeightRequest = 70,
                MinimumHeightRequest = 70
            };
            // CommonStates with Selected and Normal are the state names the framework's visual
            // state manager switches between. A selected row turns AliceBlue and returns to
            // transparent otherwise.
            VisualStateManager.GetVisualStateGroups(item).Add(new VisualStateGroup
            {
                Name = "CommonStates",
                States =
                {
                    new VisualState
                    {
                        Name = "Selected",
                        Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.AliceBlue } }
                    },
                    new VisualState
                    {
                        Name = "Normal",
                        Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent } }
                    }
                }
            });

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 20, 10)
            };

            var directionImage = new Image
            {
                HeightRequest = 12,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            // Only the Incoming and Outgoing values set a Source. Any other Direction value leaves
            // the image with no source, so nothing is drawn.
            directionImage.Triggers.Add(new DataTrigger(typeof(Image))
            {
                Binding = new Binding("Direction"),
                Value = CallDirection.Incoming,
                Setters = { new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("videocam_24px.png") } }
            });
            directionImage.Triggers.Add(new DataTrigger(typeof(Image))
            {
                Binding = new Binding("Direction"),
                Value = CallDirection.Outgoing,
                Setters = { new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("videocam_outgoing_24px.png") } }
            });
            row.Children.Add(directionImage);

            var details = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Padding = new Thickness(0)
            };

            var nameLabel = new Label
            {
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindStaticResource("TPBlack")
            };
            // The text comes from UserID passed through a converter resource, not from a name
            // property on the context.
            nameLabel.SetBinding(Label.TextProperty, new Binding("UserID", converter: (IValueConverter)FindStaticResource("CoparentNameConverter")));
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsMissedCall"),
                Value = false,
                Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#1e1e1e") } }
            });
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsMissedCall"),
                Value = true,
                Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.Red } }
            });
            details.Children.Add(nameLabel);

            var subjectRow = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal
            };
            // The whole subject row, including its icon, takes its visibility from the converter's
            // result for ThreadSubject.
            subjectRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("ThreadSubject", converter: (IValueConverter)FindStaticResource("EmptyStringTrueConverter")));
            subjectRow.Children.Add(new Image
            {
                Source = ImageSource.FromFile("comments_solid_dark_gray"),
                HeightRequest = 12,
                WidthRequest = 16
            });

            var subjectLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindStaticResource("TPTeal"),
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                WidthRequest = 200
            };
            subjectLabel.SetBinding(Label.TextProperty, new Binding("ThreadSubject"));
            // The label repeats the row's visibility binding, so it stays hidden even if the row
            // itself is shown.
            subjectLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ThreadSubject", converter: (IValueConverter)FindStaticResource("EmptyStringTrueConverter")));
            subjectRow.Children.Add(subjectLabel);
            details.Children.Add(subjectRow);
            row.Children.Add(details);

            // MaxLines 1 with NoWrap keeps the date on a single line, and End options push it
            // against the right edge beside the chevron.
            var dateLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.FromHex("#6f6f6f"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.NoWrap
            };
            // CreatedWhen is passed through the UtcToCallDateConverter resource before display.
            dateLabel.SetBinding(Label.TextProperty, new Binding("CreatedWhen", converter: (IValueConverter)FindStaticResource("UtcToCallDateConverter")));
            row.Children.Add(dateLabel);

            row.Children.Add(new Image
            {
                Source = ImageSource.FromFile("v_right.png"),
                HeightRequest = 10,
                WidthRequest = 6,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            item.Children.Add(row);

            // The divider uses the same colour for stroke and fill with zero stroke thickness,
            // giving a flat 1-unit line. VerticalOptions End keeps it at the bottom of the 70-unit
            // item.
            item.Children.Add(new Xamarin.Forms.Shapes.Rectangle
            {
                Stroke = new SolidColorBrush(Color.FromHex("#e2e2e2")),
                Fill = new SolidColorBrush(Color.FromHex("#e2e2e2")),
                StrokeThickness = 0,
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            });
            return item;
        }
    }
}
