/*
 * Builds in code the info library card that flags updated content: an avatar with a red dot, a
 * one-line bold caption and a circled chevron, laid out in a row inside a rounded gradient frame
 * on a padded, page-coloured container. The DataTemplate property hands the factory method to
 * Xamarin.Forms, which calls it whenever a card's content is needed, so each call builds a new
 * view tree. Colours, the circle brush and the initials converter come from the lookup helper,
 * which checks the page's resources before the application's and throws if neither has the key.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
        /// <summary>
        /// Each read builds a new DataTemplate around the factory, so no views are shared between
        /// cards.
        /// </summary>
        internal DataTemplate InfoLibraryUpdatedCardTemplate => new DataTemplate(CreateInfoLibraryUpdatedCard);

        private object CreateInfoLibraryUpdatedCard()
        {
            var avatar = new UserAvatarNewWhite();
            avatar.SetValue(UserAvatarNewWhite.AvatarSizeProperty, UserAvatarSize.Large);
            // The path is just the string "UserID", resolved against whatever binding context the
            // card receives, then turned into initials by the converter from resources.
            avatar.SetBinding(UserAvatarNewWhite.InitialsProperty,
                new Binding(nameof(InfoLibraryCardViewModel.UserID),
                    converter: (IValueConverter)LookupTemplateResource("UserToInitialsConverter")));
            avatar.SetValue(UserAvatarNewWhite.IsCurrentUserProperty, false);

            // The negative top and right margins push the 14x14 dot 2 units past the top-right
            // corner of the 40x40 avatar grid.
            var marker = new Ellipse
            {
                Fill = Brush.Red,
                Stroke = Brush.Red,
                HeightRequest = 14d,
                WidthRequest = 14d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0d, -2d, -2d, 0d)
            };

            var avatarGrid = new Grid
            {
                Margin = new Thickness(0d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40d,
                HeightRequest = 40d
            };
            // Both children share the grid's single cell; adding the marker second draws it on top
            // of the avatar.
            avatarGrid.Children.Add(avatar);
            avatarGrid.Children.Add(marker);

            // StartAndExpand makes the caption take the row's leftover width, which pushes the
            // expand grid to the right end; long text is cut to one line with an ellipsis.
            var caption = new BCLabelBold
            {
                FontSize = 18d,
                Text = AppResources.InfoLibraryUpdatedCardText,
                TextColor = (Color)LookupTemplateResource("InfoLibraryNewCardTextColor"),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(0d)
            };

            var expandCircle = new Ellipse
            {
                Fill = (Brush)LookupTemplateResource("InfoLibraryNewCardExpandIconCircleBackgroundColor"),
                HeightRequest = 20d,
                WidthRequest = 20d,
                Margin = new Thickness(0d)
            };

            var chevron = new SVGIcon
            {
                HeightRequest = 11d,
                WidthRequest = 6d,
                Margin = new Thickness(0d),
                VerticalOptions = LayoutOptions.Center
            };
            chevron.SetValue(SVGIcon.ResourceIdProperty, "chevron-right-gray.svg");
            chevron.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0d));

            // Thickness(6, 16) means 6 on the left and right and 16 on the top and bottom around
            // the 20-unit circle.
            var expandGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(6d, 16d),
                HeightRequest = 20d,
                MinimumWidthRequest = 20d,
                Padding = new Thickness(0d)
            };
            expandGrid.Children.Add(expandCircle);
            expandGrid.Children.Add(chevron);

            var row = new PageStackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Spacing = 24d
            };
            row.Children.Add(avatarGrid);
            row.Children.Add(caption);
            row.Children.Add(expandGrid);

            // With the default StartPoint of (0,0), an EndPoint of (1,0) makes the gradient run
            // horizontally from left to right.
            var gradient = new LinearGradientBrush
            {
                EndPoint = new Point(1d, 0d)
            };
            gradient.GradientStops.Add(new GradientStop { Color = Color.FromHex("#1A6E6E"), Offset = 0f });
            gradient.GradientStops.Add(new GradientStop { Color = Color.FromHex("#1B8080"), Offset = 1f });

            var card = new Frame
            {
                CornerRadius = 5f,
                HasShadow = false,
                Padding = new Thickness(8d, 0d),
                HeightRequest = 80d,
                Background = gradient,
                Content = row
            };

            // The padding is 16 on the left and right and 4 on the top and bottom, so the page
            // background shows around the card.
            var container = new PageStackLayout
            {
                HeightRequest = 80d,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(16d, 4d),
                BackgroundColor = (Color)LookupTemplateResource("DefaultPageBackgroundColor")
            };
            container.Children.Add(card);

            return container;
        }

        private object LookupTemplateResource(string key)
        {
            // Page resources take priority, so a key defined on the page overrides an
            // application-wide one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // A missing key fails here with its name in the message, instead of returning null to
            // the casts in the factory.
            throw new XamlParseException($"StaticResource not found for key {key}");
        }
    }
}
