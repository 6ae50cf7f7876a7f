/*
 * Builds, in code, the visual tree for one agenda entry: a bordered card holding a colored side
 * bar, a round initials avatar, the name and time details, and a chevron. Every text and
 * visibility value is bound by property name to the binding context, so the tree only shows data
 * once a context with Color, OwnerID, Name, StartTime, EndTime and the Is… flags is assigned. The
 * static colors and the two small factories keep styling the same across the card, and
 * FindConverter supplies the converters for the initials and the inverted flags.
 */
using FFImageLoading.Forms;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {
        /// <summary>
        /// Static, so one set of colors is shared by every card built.
        /// </summary>
        private static readonly Color CardBorderColor = Color.FromHex("#CCCCCC");
        private static readonly Color AvatarColor = Color.FromHex("#78939F");
        private static readonly Color TitleColor = Color.FromHex("#263238");
        private static readonly Color DetailColor = Color.FromHex("#636363");

        /// <summary>
        /// Each call creates a new, independent set of controls and sets no binding context, so the
        /// bindings resolve against whatever context is later assigned to the returned root.
        /// </summary>
        private object LoadAgendaItemTemplate()
        {
            // No top padding but 10 at the bottom, so stacked cards are separated by 10 units,
            // with 20 on each side.
            var root = new StackLayout
            {
                Padding = new Thickness(20, 0, 20, 10),
                Spacing = 0
            };

            // Clipping keeps the square color bar inside the 4-unit rounded corners of the border.
            var card = new Frame
            {
                Padding = new Thickness(0),
                BorderColor = CardBorderColor,
                CornerRadius = 4f,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true
            };

            var row = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = new Thickness(0)
            };

            // The color bar has a fixed width of 6 and stretches vertically, so it spans the
            // card's full height whatever the details' height.
            var colorBar = new BoxView
            {
                WidthRequest = 6,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            colorBar.SetBinding(BoxView.ColorProperty, "Color");
            row.Children.Add(colorBar);

            // The 7-unit left padding gap sits between the color bar and the avatar.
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

            // A corner radius of 16 on a 32-by-32 frame, half its size, draws the avatar as a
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
                BorderColor = AvatarColor,
                HasShadow = false
            };

            var initialsLabel = new Label
            {
                FontSize = 12,
                TextColor = AvatarColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            // The initials come from OwnerID through a resource converter rather than from a text
            // property on the item.
            initialsLabel.SetBinding(Label.TextProperty, new Binding("OwnerID", converter: FindConverter("UserToInitialsConverter")));
            avatarFrame.Content = initialsLabel;
            avatarContainer.Children.Add(avatarFrame);
            row.Children.Add(avatarContainer);

            var details = new StackLayout
            {
                Padding = new Thickness(7, 10, 0, 10),
                Spacing = 3,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var titleRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 5
            };

            var nameLabel = new Label
            {
                TextColor = TitleColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            titleRow.Children.Add(nameLabel);

            // Repeat and exception icons have independent visibility, so an item may show neither,
            // one or both beside the name.
            var repeatIcon = new Image
            {
                Source = "sync_alt_solid_gray.png",
                HeightRequest = 10,
                WidthRequest = 10,
                Margin = new Thickness(0)
            };
            repeatIcon.SetBinding(VisualElement.IsVisibleProperty, "IsRepeating");
            titleRow.Children.Add(repeatIcon);

            var exceptionIcon = new Image
            {
                Source = "sync_disabled_24px",
                HeightRequest = 12,
                WidthRequest = 12,
                Margin = new Thickness(0)
            };
            exceptionIcon.SetBinding(VisualElement.IsVisibleProperty, "IsException");
            titleRow.Children.Add(exceptionIcon);
            details.Children.Add(titleRow);

            var timeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0
            };

            // The timed section and the all-day section below bind to the same IsAllDay flag, one
            // inverted and one direct, so with the converter found exactly one of them is visible.
            var timedSection = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Spacing = 0
            };
            timedSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAllDay", converter: FindConverter("InverseBooleanConverter")));

            // Inside the timed section, this block and singleDayRow are switched by IsMultiDay and
            // its inverse.
            var multiDaySection = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Fill
            };
            multiDaySection.SetBinding(VisualElement.IsVisibleProperty, "IsMultiDay");

            // The starts, continued and ends rows each have their own flag, so which ones show
            // depends only on the item. For example, IsAllDay false, IsMultiDay true,
            // IsMultiDayMid true and the others false shows just "Continued".
            var startsRow = CreateTimeRow();
            startsRow.SetBinding(VisualElement.IsVisibleProperty, "IsMultiDayStart");
            var startsCaption = CreateDetailLabel(true);
            startsCaption.Text = "Starts at";
            startsRow.Children.Add(startsCaption);
            var startsTime = CreateDetailLabel(true);
            startsTime.SetBinding(Label.TextProperty, "StartTime");
            startsRow.Children.Add(startsTime);
            multiDaySection.Children.Add(startsRow);

            // The continued row shows only a caption, with no time.
            var continuedRow = CreateTimeRow();
            continuedRow.SetBinding(VisualElement.IsVisibleProperty, "IsMultiDayMid");
            var continuedCaption = CreateDetailLabel(true);
            continuedCaption.Text = "Continued";
            continuedRow.Children.Add(continuedCaption);
            multiDaySection.Children.Add(continuedRow);

            var endsRow = CreateTimeRow();
            endsRow.SetBinding(VisualElement.IsVisibleProperty, "IsMultiDayEnd");
            var endsCaption = CreateDetailLabel(true);
            endsCaption.Text = "Ends at";
            endsRow.Children.Add(endsCaption);
            var endsTime = CreateDetailLabel(true);
            endsTime.SetBinding(Label.TextProperty, "EndTime");
            endsRow.Children.Add(endsTime);
            multiDaySection.Children.Add(endsRow);
            timedSection.Children.Add(multiDaySection);

            var singleDayRow = CreateTimeRow();
            // With IsMultiDay false, this row shows "StartTime - EndTime" on one line.
            singleDayRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMultiDay", converter: FindConverter("InverseBooleanConverter")));
            var startTime = CreateDetailLabel(true);
            startTime.SetBinding(Label.TextProperty, "StartTime");
            singleDayRow.Children.Add(startTime);
            // The separator is the only label made with bold false.
            var separator = CreateDetailLabel(false);
            separator.Text = "-";
            singleDayRow.Children.Add(separator);
            var endTime = CreateDetailLabel(true);
            endTime.SetBinding(Label.TextProperty, "EndTime");
            singleDayRow.Children.Add(endTime);
            timedSection.Children.Add(singleDayRow);
            timeRow.Children.Add(timedSection);

            var allDaySection = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Spacing = 0
            };
            // For all-day items this plain caption replaces every time row.
            allDaySection.SetBinding(VisualElement.IsVisibleProperty, "IsAllDay");
            var allDayLabel = CreateDetailLabel(true);
            allDayLabel.Text = "All Day";
            allDaySection.Children.Add(allDayLabel);
            timeRow.Children.Add(allDaySection);

            details.Children.Add(timeRow);
            row.Children.Add(details);

            // The 20-unit right padding insets the chevron from the card's edge; End placement
            // keeps it at the far right after the details fill the remaining width.
            var chevronContainer = new StackLayout
            {
                Padding = new Thickness(0, 0, 20, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The chevron uses the FFImageLoading cached image control, while the other icons use
            // plain Image.
            var chevron = new CachedImage
            {
                Source = "right_chevron_teal.png",
                HeightRequest = 18,
                WidthRequest = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            chevronContainer.Children.Add(chevron);
            row.Children.Add(chevronContainer);

            card.Content = row;
            root.Children.Add(card);
            return root;
        }

        /// <summary>
        /// Spacing of 2 keeps a caption and its time close together on the same line.
        /// </summary>
        private static StackLayout CreateTimeRow()
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 2
            };
        }

        /// <summary>
        /// All detail text shares size 10 and the detail color; only the weight varies.
        /// </summary>
        private static Label CreateDetailLabel(bool bold)
        {
            var label = new Label
            {
                FontSize = 10,
                TextColor = DetailColor,
                VerticalOptions = LayoutOptions.Center
            };
            if (bold)
            {
                label.FontAttributes = FontAttributes.Bold;
            }
            return label;
        }

        /// <summary>
        /// The page's own resources are searched first, then the application's. If neither has the
        /// key, null is returned and the binding uses the value without conversion.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // A match here returns at once, even if the value is not a converter. The cast
                // then yields null and the application resources are not consulted.
                return value as IValueConverter;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            return null;
        }
    }
}
