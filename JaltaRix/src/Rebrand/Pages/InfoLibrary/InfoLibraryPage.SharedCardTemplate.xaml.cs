/*
 * Builds the view tree for an info library card entirely in code. An outer padded stack holds a
 * rounded frame with a horizontal row inside it: an avatar, a text column with the title above an
 * icon and description, and an expand circle with a chevron. Colors, brushes and the converter
 * come from FindResource, which checks the page's own resources before the application's. The
 * bindings name InfoLibraryCardViewModel properties but set no source, so they resolve against
 * whatever BindingContext the returned layout receives.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : Xaml.Controls.BasePage<InfoLibraryPageViewModel>
    {
        /// <summary>
        /// Each call creates new controls, so separate cards never share a view instance. The
        /// result is typed object and is the outer layout.
        /// </summary>
        private object LoadInfoLibraryCardTemplate()
        {
            // The horizontal padding of 16 insets the card from the page edges. The vertical
            // padding of 4 shows the page background between stacked cards.
            var cardLayout = new PageStackLayout
            {
                HeightRequest = 80d,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(16d, 4d),
                BackgroundColor = (Color)FindResource("DefaultPageBackgroundColor")
            };

            var cardFrame = new Frame
            {
                CornerRadius = 5f,
                BackgroundColor = (Color)FindResource("InfoLibraryCardBackgroundColor"),
                BorderColor = (Color)FindResource("InfoLibraryCardBorderColor"),
                HasShadow = false,
                Padding = new Thickness(8d, 0d),
                HeightRequest = 80d
            };

            var cardRow = new PageStackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Spacing = 24d
            };

            var avatar = new UserAvatarNew();
            avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
            // The avatar shows initials that the converter derives from UserID, not from a name
            // property. The cast throws InvalidCastException if the resource under that key is not
            // an IValueConverter.
            avatar.SetBinding(UserAvatarNew.InitialsProperty,
                new Binding(nameof(InfoLibraryCardViewModel.UserID),
                    converter: (IValueConverter)FindResource("UserToInitialsConverter")));
            avatar.VerticalOptions = LayoutOptions.Center;
            avatar.HorizontalOptions = LayoutOptions.Start;
            // The avatar is always set to the non-current-user state, whatever UserID the card
            // shows.
            avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, false);
            cardRow.Children.Add(avatar);

            // StartAndExpand lets the text column take the width left in the row, which pushes the
            // expand grid to the far end.
            var textColumn = new PageStackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            // With MaxLines 1 and tail truncation, a long title ends in an ellipsis instead of
            // wrapping and outgrowing the fixed card height.
            var titleLabel = new BCLabelBold
            {
                FontSize = 18d,
                TextColor = (Color)FindResource("NeutralsCharcoal"),
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(0d)
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(InfoLibraryCardViewModel.Title)));
            textColumn.Children.Add(titleLabel);

            var sharedRow = new PageStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 4d
            };

            // MinimumWidthRequest keeps the icon at 15 wide when a long description squeezes the
            // row.
            var sharedIcon = new SVGIcon
            {
                HeightRequest = 12d,
                WidthRequest = 15d,
                MinimumWidthRequest = 15d
            };
            sharedIcon.SetValue(SVGIcon.ResourceIdProperty, "infolibrary-shared-gray.svg");
            sharedRow.Children.Add(sharedIcon);

            var descriptionLabel = new BCLabel
            {
                Margin = new Thickness(0d),
                FontSize = 14d,
                MaxLines = 1,
                TextColor = (Color)FindResource("NeutralsCharcoal"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding(nameof(InfoLibraryCardViewModel.Description)));
            sharedRow.Children.Add(descriptionLabel);

            textColumn.Children.Add(sharedRow);
            cardRow.Children.Add(textColumn);

            // The grid places both children in its single cell. The chevron is added after the
            // circle, so it draws on top of it.
            var expandGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(6d, 16d),
                HeightRequest = 20d,
                MinimumWidthRequest = 20d,
                Padding = new Thickness(0d)
            };

            var expandCircle = new Ellipse
            {
                Fill = (Brush)FindResource("InfoLibraryExpandIconCircleColor"),
                HeightRequest = 20d,
                WidthRequest = 20d,
                Margin = new Thickness(0d)
            };
            expandGrid.Children.Add(expandCircle);

            var chevronIcon = new SVGIcon
            {
                HeightRequest = 11d,
                WidthRequest = 6d,
                Margin = new Thickness(0d),
                VerticalOptions = LayoutOptions.Center
            };
            chevronIcon.SetValue(SVGIcon.ResourceIdProperty, "chevron-right-gray.svg");
            chevronIcon.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0d));
            expandGrid.Children.Add(chevronIcon);

            cardRow.Children.Add(expandGrid);
            cardFrame.Content = cardRow;
            cardLayout.Children.Add(cardFrame);

            return cardLayout;
        }

        /// <summary>
        /// Looks the key up in the page's own dictionary first, so a page entry overrides an
        /// application entry with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The ResourceDictionary indexer throws KeyNotFoundException when the key is also
            // missing here. This line also needs Application.Current to be set.
            return Application.Current.Resources[key];
        }
    }
}
