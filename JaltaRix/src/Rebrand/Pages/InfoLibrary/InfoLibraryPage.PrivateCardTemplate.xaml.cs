/*
 * Builds the row template for a private info-library card in code instead of XAML: an avatar, a
 * bold title and a one-line description beside a small icon, and a chevron drawn over a circle at
 * the right edge. Each created row binds to the properties of the InfoLibraryCardViewModel item it
 * displays. Colours, brushes and the initials converter are read from the page's Resources when a
 * row is created, so those keys must be defined there by then.
 */
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : Xaml.Controls.BasePage<InfoLibraryPageViewModel>
    {
        /// <summary>
        /// The factory lambda runs once for each row the template creates, so every card gets its
        /// own set of controls; a view can only have one parent, so these controls could not be
        /// built once and shared between rows.
        /// </summary>
        public DataTemplate LoadDataTemplate() => new DataTemplate(() =>
        {
            var avatar = new Xaml.Components.UserAvatarNew
            {
                AvatarSize = Enums.UserAvatarSize.Large,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                IsCurrentUser = true
            };
            // The initials are derived from UserID through the page's "UserToInitialsConverter",
            // and the cast requires that resource to be an IValueConverter; every card's avatar is
            // also marked as the current user's.
            avatar.SetBinding(Xaml.Components.UserAvatarNew.InitialsProperty, new Binding(nameof(InfoLibraryCardViewModel.UserID), converter: (IValueConverter)Resources["UserToInitialsConverter"]));

            // The FontSizeConverter turns the invariant string "18" into 18.0; Thickness(default)
            // is a margin of zero on every side.
            var title = new Xaml.BCLabelBold
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                TextColor = (Color)Resources["NeutralsCharcoal"],
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(default)
            };
            // Only a property path is given, so the source is the row's BindingContext, which is
            // the card item the template is applied to.
            title.SetBinding(Label.TextProperty, nameof(InfoLibraryCardViewModel.Title));

            var description = new Xaml.BCLabel
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                TextColor = (Color)Resources["NeutralsCharcoal"],
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            // Like the title, the description is held to one line and cut off at the end with an
            // ellipsis.
            description.SetBinding(Label.TextProperty, nameof(InfoLibraryCardViewModel.Description));

            // Outer padding is 16 on the left and right and 4 on the top and bottom, so the page
            // background shows around the framed card; the row and the frame both ask for a height
            // of 80.
            return new Xaml.PageStackLayout
            {
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(16, 4),
                BackgroundColor = (Color)Resources["DefaultPageBackgroundColor"],
                Children =
                {
                    new Frame
                    {
                        // Padding of Thickness(8, default) gives 8 on the left and right and 0 on
                        // the top and bottom.
                        CornerRadius = 5,
                        BackgroundColor = (Color)Resources["InfoLibraryCardBackgroundColor"],
                        BorderColor = (Color)Resources["InfoLibraryCardBorderColor"],
                        HasShadow = false,
                        Padding = new Thickness(8, default),
                        HeightRequest = 80,
                        Content = new Xaml.PageStackLayout
                        {
                            HorizontalOptions = LayoutOptions.Fill,
                            VerticalOptions = LayoutOptions.Fill,
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 24,
                            Children =
                            {
                                avatar,
                                new Xaml.PageStackLayout
                                {
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    Children =
                                    {
                                        title,
                                        new Xaml.PageStackLayout
                                        {
                                            Orientation = StackOrientation.Horizontal,
                                            Spacing = 4,
                                            Children =
                                            {
                                                new Xaml.Controls.Simples.Images.SVGIcon
                                                {
                                                    // The icon's fixed width plus MinimumWidthRequest 15
                                                    // keeps it at least 15 wide when the row is squeezed
                                                    // for space.
                                                    ResourceId = "infolibrary-private-to-user-gray.svg",
                                                    HeightRequest = 12,
                                                    WidthRequest = 15,
                                                    MinimumWidthRequest = 15
                                                },
                                                description
                                            }
                                        }
                                    }
                                },
                                new Grid
                                {
                                    HorizontalOptions = LayoutOptions.End,
                                    VerticalOptions = LayoutOptions.End,
                                    Margin = new Thickness(6, 16),
                                    HeightRequest = 20,
                                    MinimumWidthRequest = 20,
                                    Padding = new Thickness(default),
                                    Children =
                                    {
                                        new Ellipse
                                        {
                                            // The ellipse and the chevron share the single Grid
                                            // cell, so the chevron is drawn on top of the circle;
                                            // this resource is cast to Brush, so it must be stored
                                            // as a Brush rather than a Color.
                                            Fill = (Brush)Resources["InfoLibraryExpandIconCircleColor"],
                                            HeightRequest = 20,
                                            WidthRequest = 20,
                                            Margin = new Thickness(default)
                                        },
                                        new Xaml.Controls.Simples.Images.SVGIcon
                                        {
                                            ResourceId = "chevron-right-gray.svg",
                                            HeightRequest = 11,
                                            WidthRequest = 6,
                                            Margin = new Thickness(default),
                                            Padding = new Thickness(default),
                                            VerticalOptions = LayoutOptions.Center
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
        });
    }
}
