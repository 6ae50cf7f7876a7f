/*
 * Builds in code the view for a highlighted "new" card on the info library page. The card holds a
 * bound avatar with a red dot, a one-line caption and a chevron inside a circle. These sit in a
 * row inside a rounded frame with a gradient, wrapped in padding coloured like the page. Resources
 * are looked up in the page's dictionary first and then in the application's. The avatar's
 * initials come from a binding on UserID, so the returned view shows data from whatever binding
 * context it is given.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Rebrand\\Pages\\InfoLibrary\\InfoLibraryPage.xaml")]
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
        public InfoLibraryPage()
        {
            // Loads the compiled XAML, including any resources it declares, which
            // GetStaticResource checks before the application dictionary.
            InitializeComponent();
        }

        /// <summary>
        /// A key found in the page's Resources wins over the same key in the application's
        /// Resources.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Returns null when Application.Current is null; the casts to Color further down would
            // then throw.
            return Application.Current?.Resources[key];
        }

        private object LoadNewCardTemplate()
        {
            var avatar = new UserAvatarNewWhite();
            avatar.SetValue(UserAvatarNewWhite.AvatarSizeProperty, UserAvatarSize.Large);
            // The path is resolved against the avatar's binding context, and the converter found
            // under that key turns the value into the initials text.
            avatar.SetBinding(
                UserAvatarNewWhite.InitialsProperty,
                new Binding(
                    nameof(InfoLibraryCardViewModel.UserID),
                    converter: (IValueConverter)GetStaticResource("UserToInitialsConverter")));
            avatar.SetValue(UserAvatarNewWhite.IsCurrentUserProperty, false);

            // A 14x14 dot in the top-right corner of the 40x40 avatar grid; the negative margin
            // pushes it 2 units past the grid's top and right edges.
            var badge = new Ellipse
            {
                Fill = new SolidColorBrush(Color.Red),
                Stroke = new SolidColorBrush(Color.Red),
                HeightRequest = 14,
                WidthRequest = 14,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, -2, -2, 0)
            };

            var avatarGrid = new Grid
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40,
                HeightRequest = 40
            };
            // The grid has no rows or columns, so both children share one cell; the badge is added
            // second so it draws over the avatar.
            avatarGrid.Children.Add(avatar);
            avatarGrid.Children.Add(badge);

            // StartAndExpand lets the caption take the spare width, which pushes the chevron to
            // the right end of the row; long text is cut to one line with an ellipsis.
            var caption = new BCLabelBold
            {
                FontSize = 18,
                Text = AppResources.InfoLibraryNewCardText,
                TextColor = (Color)GetStaticResource("InfoLibraryNewCardTextColor"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(0)
            };

            var expandCircle = new Ellipse
            {
                Fill = (Brush)GetStaticResource("InfoLibraryNewCardExpandIconCircleBackgroundColor"),
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(0)
            };

            var expandIcon = new SVGIcon
            {
                HeightRequest = 11,
                WidthRequest = 6,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            expandIcon.SetValue(SVGIcon.ResourceIdProperty, "chevron-right-gray.svg");

            var expandGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(6, 16),
                HeightRequest = 20,
                MinimumWidthRequest = 20,
                Padding = new Thickness(0)
            };
            // The circle and the icon overlap in one cell, so the icon sits on top of the circle.
            expandGrid.Children.Add(expandCircle);
            expandGrid.Children.Add(expandIcon);

            var cardContent = new PageStackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Spacing = 24
            };
            cardContent.Children.Add(avatarGrid);
            cardContent.Children.Add(caption);
            cardContent.Children.Add(expandGrid);

            // With the default start point (0,0), an end point of (1,0) makes the gradient run
            // from left to right across the card.
            var background = new LinearGradientBrush
            {
                EndPoint = new Point(1, 0)
            };
            background.GradientStops.Add(new GradientStop { Color = Color.FromRgb(26, 110, 110), Offset = 0f });
            background.GradientStops.Add(new GradientStop { Color = Color.FromRgb(27, 128, 128), Offset = 1f });

            var card = new Frame
            {
                CornerRadius = 5f,
                HasShadow = false,
                Padding = new Thickness(8, 0),
                HeightRequest = 80,
                Background = background,
                Content = cardContent
            };

            // The 16-unit side padding and 4-unit vertical padding inset the card, and the page
            // background colour fills the space around it.
            var root = new PageStackLayout
            {
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(16, 4),
                BackgroundColor = (Color)GetStaticResource("DefaultPageBackgroundColor")
            };
            root.Children.Add(card);

            return root;
        }
    }
}
