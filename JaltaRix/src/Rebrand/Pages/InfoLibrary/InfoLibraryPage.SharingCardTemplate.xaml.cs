/*
 * Builds the row template for the info library list. Each time the list needs a row, the factory
 * creates a new card whose avatar, title and description bind to that row's
 * InfoLibraryCardViewModel through the inherited binding context. Colors, brushes and the initials
 * converter are fetched by key through GetStaticResource, which checks the page's resources before
 * the application's. The card nests a padded outer stack, a bordered frame and a horizontal row
 * holding the avatar, a text column and a circular chevron badge.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
        private DataTemplate CreateInfoLibraryCardTemplate()
        {
            // The lambda runs once per created row, so no view is shared between rows, and
            // resource lookups happen at that moment rather than when the template is built.
            return new DataTemplate(() =>
            {
                // The 16-unit horizontal and 4-unit vertical padding inset the card from the list
                // edges. The 80-unit height matches the frame's height.
                var cardLayout = new PageStackLayout
                {
                    HeightRequest = 80d,
                    HorizontalOptions = LayoutOptions.Fill,
                    Padding = new Thickness(16d, 4d),
                    BackgroundColor = GetStaticResource<Color>("DefaultPageBackgroundColor")
                };

                // With the shadow off, only the border color outlines the card. Padding is 8 units
                // left and right and none top and bottom.
                var cardFrame = new Frame
                {
                    CornerRadius = 5f,
                    BackgroundColor = GetStaticResource<Color>("InfoLibraryCardBackgroundColor"),
                    BorderColor = GetStaticResource<Color>("InfoLibraryCardBorderColor"),
                    HasShadow = false,
                    Padding = new Thickness(8d, 0d),
                    HeightRequest = 80d
                };

                var contentLayout = new PageStackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 24d
                };

                var avatar = new UserAvatarNew
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                // Every card shows a large avatar marked as the current user, whatever UserID it
                // is bound to.
                avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
                // The initials come from converting the row's UserID with the converter stored in
                // resources.
                avatar.SetBinding(UserAvatarNew.InitialsProperty,
                    new Binding(nameof(InfoLibraryCardViewModel.UserID),
                        converter: GetStaticResource<IValueConverter>("UserToInitialsConverter")));
                avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, true);
                contentLayout.Children.Add(avatar);

                // StartAndExpand gives the text column the leftover width, which pushes the expand
                // badge to the row's end.
                var textLayout = new PageStackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                // A single line with tail truncation keeps long titles to one line ending in an
                // ellipsis, so the text stays within the 80-unit card.
                var titleLabel = new BCLabelBold
                {
                    FontSize = 18d,
                    TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(0d)
                };
                titleLabel.SetBinding(Label.TextProperty, nameof(InfoLibraryCardViewModel.Title));
                textLayout.Children.Add(titleLabel);

                var descriptionLayout = new PageStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 4d
                };

                // MinimumWidthRequest keeps the icon 15 units wide when a long description
                // squeezes the row.
                var sharedIcon = new SVGIcon
                {
                    HeightRequest = 12d,
                    WidthRequest = 15d,
                    MinimumWidthRequest = 15d
                };
                sharedIcon.SetValue(SVGIcon.ResourceIdProperty, "infolibrary-shared-gray.svg");
                descriptionLayout.Children.Add(sharedIcon);

                var descriptionLabel = new BCLabel
                {
                    FontSize = 14d,
                    MaxLines = 1,
                    TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                descriptionLabel.SetBinding(Label.TextProperty, nameof(InfoLibraryCardViewModel.Description));
                descriptionLayout.Children.Add(descriptionLabel);

                textLayout.Children.Add(descriptionLayout);
                contentLayout.Children.Add(textLayout);

                // The grid stacks the circle and the chevron in the same cell, so the chevron sits
                // on top of the circle.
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
                    Fill = GetStaticResource<Brush>("InfoLibraryExpandIconCircleColor"),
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

                contentLayout.Children.Add(expandGrid);

                cardFrame.Content = contentLayout;
                cardLayout.Children.Add(cardFrame);

                return cardLayout;
            });
        }

        /// <summary>
        /// A key found in the page's Resources overrides an application entry with the same key.
        /// Otherwise the application dictionary is used, and its indexer throws if the key is
        /// missing there too.
        /// </summary>
        private T GetStaticResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The direct cast does no conversion, so a stored value that is not a T throws
                // InvalidCastException.
                return (T)value;
            }

            return (T)Application.Current.Resources[key];
        }
    }
}
