/*
 * Builds, in code, the visual tree for one agenda row that shows a canceled appointment: a padded
 * outer stack holding a bordered card, whose horizontal row contains a transparent left strip, a
 * circular initials badge, a details column and a trailing chevron. Each data-driven element binds
 * by path to the row's binding context (OwnerID, Name, StartTime, EndTime, IsAllDay, IsRepeating),
 * so the tree keeps no per-item state of its own. Converters are fetched by key from the
 * application's resource dictionary through GetConverter, so those resources must be registered
 * before LoadDataTemplate runs.
 */
using FFImageLoading.Forms;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable once CheckNamespace
namespace JaltaRix.Pages.CalendarV2
{
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {
        private sealed partial class AgendaItemTemplateLoader
        {
            /// <summary>
            /// Builds and returns a new root StackLayout on each call, with nothing cached, so
            /// every call yields an independent tree. StackLayout draws its children in the order
            /// they were added, so reordering the Add calls reorders what appears on screen.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The muted tone is used for the badge border and the initials. The gray is used
                // for every text label except "All Day", which has its own darker color.
                var mutedColor = Color.FromHex("#78939F");
                var grayTextColor = Color.FromHex("#979797");

                var root = new StackLayout
                {
                    Padding = new Thickness(20, 0, 20, 10),
                    Spacing = 0
                };

                // IsClippedToBounds keeps the children inside the card's rounded corners, which
                // have a radius of 4 units.
                var card = new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.FromHex("#CCCCCC"),
                    CornerRadius = 4f,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.FromHex("#F1F2F4")
                };

                var row = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                // Keeps a 6-unit gap before the badge. Because it is transparent it draws nothing,
                // but it still takes up width.
                row.Children.Add(new BoxView
                {
                    WidthRequest = 6,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Fill,
                    Color = Color.Transparent
                });

                // The fixed 32x32 requests and matching minimums stop the badge from shrinking
                // when the details column expands. The 7-unit left padding comes after the 6-unit
                // strip.
                var avatarContainer = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(7, 0, 0, 0),
                    HeightRequest = 32,
                    WidthRequest = 32,
                    MinimumWidthRequest = 32,
                    MinimumHeightRequest = 32,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };

                // A CornerRadius of 16 is half of the 32-unit size, which makes the frame a
                // circle.
                var avatarFrame = new Frame
                {
                    BackgroundColor = Color.White,
                    HeightRequest = 32,
                    WidthRequest = 32,
                    MinimumWidthRequest = 32,
                    MinimumHeightRequest = 32,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    CornerRadius = 16f,
                    Padding = new Thickness(0),
                    BorderColor = mutedColor,
                    HasShadow = false
                };

                var initialsLabel = new Label
                {
                    FontSize = 12,
                    TextColor = mutedColor,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                // The text is OwnerID passed through the converter stored under
                // "UserToInitialsConverter". That key is looked up here, while the tree is being
                // built, not later when the binding updates.
                initialsLabel.SetBinding(Label.TextProperty,
                    new Binding("OwnerID", converter: GetConverter("UserToInitialsConverter")));

                avatarFrame.Content = initialsLabel;
                avatarContainer.Children.Add(avatarFrame);
                row.Children.Add(avatarContainer);

                var details = new StackLayout
                {
                    Padding = new Thickness(5, 10, 0, 10),
                    Spacing = 3,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var titleRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Spacing = 0
                };

                // The fixed prefix, including its trailing space, comes before the bound Name, so
                // a row reads like "(Canceled) Weekly sync". Each of the two labels truncates at
                // its tail on its own.
                titleRow.Children.Add(new Label
                {
                    Text = "(Canceled) ",
                    TextColor = grayTextColor,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14,
                    LineBreakMode = LineBreakMode.TailTruncation
                });

                var nameLabel = new Label
                {
                    TextColor = grayTextColor,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                titleRow.Children.Add(nameLabel);

                details.Children.Add(titleRow);

                var timeRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    Spacing = 0
                };

                // The inverse converter hides this range when IsAllDay is true, while allDayLabel
                // binds IsAllDay directly. So for a true or false value, exactly one of the time
                // range or "All Day" is shown.
                var timeRange = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Spacing = 2
                };
                timeRange.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsAllDay", converter: GetConverter("InverseBooleanConverter")));

                var startLabel = new Label
                {
                    FontSize = 10,
                    TextColor = grayTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                // StartTime and EndTime are bound with no converter or string format, so each
                // label shows the value's default text conversion.
                startLabel.SetBinding(Label.TextProperty, new Binding("StartTime"));
                timeRange.Children.Add(startLabel);

                timeRange.Children.Add(new Label
                {
                    Text = "-",
                    FontSize = 10,
                    TextColor = grayTextColor,
                    VerticalOptions = LayoutOptions.Center
                });

                var endLabel = new Label
                {
                    FontSize = 10,
                    TextColor = grayTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                endLabel.SetBinding(Label.TextProperty, new Binding("EndTime"));
                timeRange.Children.Add(endLabel);

                timeRow.Children.Add(timeRange);

                var allDayLabel = new Label
                {
                    Text = "All Day",
                    FontSize = 10,
                    TextColor = Color.FromHex("#636363"),
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                allDayLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAllDay"));
                timeRow.Children.Add(allDayLabel);

                // Shown only when IsRepeating is true. The 10-unit left margin separates it from
                // the time range or the "All Day" text.
                var repeatIcon = new Image
                {
                    Source = "sync_alt_solid_gray",
                    HeightRequest = 10,
                    WidthRequest = 10,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                repeatIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRepeating"));
                timeRow.Children.Add(repeatIcon);

                details.Children.Add(timeRow);
                row.Children.Add(details);

                // LayoutOptions.End, together with the FillAndExpand details column, pushes the
                // chevron to the right edge. The 20 units of right padding keep it clear of the
                // card border.
                var chevronContainer = new StackLayout
                {
                    Padding = new Thickness(0, 0, 20, 0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // This image uses FFImageLoading's CachedImage, unlike the plain Image used for
                // the repeat icon.
                chevronContainer.Children.Add(new CachedImage
                {
                    Source = "right_chevron_teal.png",
                    HeightRequest = 18,
                    WidthRequest = 18,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });

                row.Children.Add(chevronContainer);

                // The row becomes the card's only content. The root's side padding of 20 and
                // bottom padding of 10 space the cards apart in the list.
                card.Content = row;
                root.Children.Add(card);
                return root;
            }

            /// <summary>
            /// Indexes the current application's resources by key and casts the result to
            /// IValueConverter. A missing key, or a resource of another type, fails here while the
            /// template is being built.
            /// </summary>
            private static IValueConverter GetConverter(string key)
            {
                return (IValueConverter)Application.Current.Resources[key];
            }
        }
    }
}
