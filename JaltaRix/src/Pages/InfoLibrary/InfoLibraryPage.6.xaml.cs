/*
 * Builds in code the visual for one entry of the info library list: a white row with an initials
 * avatar, a bold title, a private-lock line with an optional tab name and a chevron, followed by a
 * thin grey divider. None of the bindings set a source, so every value comes from whatever
 * BindingContext the built view inherits where it is placed. The nameof expressions only supply
 * property-name strings, so at runtime the context object just needs properties named UserID,
 * Title and TabName.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Markup;
using JaltaRix.Classes;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.InfoLibrary;
using FFImageLoading.Forms;

namespace JaltaRix.Pages.InfoLibrary
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
	{
        #region LoadDataTemplate
        /// <summary>
        /// Builds and returns a new view tree on every call, so each caller gets its own controls.
        /// The return type is object rather than View, the shape of the loader delegate that a
        /// Xamarin.Forms DataTemplate accepts.
        /// </summary>
        object LoadDataTemplate()
        {
            // The outer stack has Spacing 0 so the 2-point grey BoxView divider at the end sits
            // directly under the row, with only the 15/5 outer padding around both.
            return new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(15,5,15,5),
                Children =
                {
                    //Info Library Content
                    new StackLayout
                    {
                        // The row has a fixed height: HeightRequest and MinimumHeightRequest are
                        // both 50. The top and bottom padding of 10 each leaves 50 - 10 - 10 = 30
                        // points for the children. The 15-point spacing separates the avatar,
                        // title and chevron columns horizontally.
                        BackgroundColor = Color.White,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(15,10,0,10),
                        Spacing = 15,
                        Orientation = StackOrientation.Horizontal,
                        MinimumHeightRequest = 50,
                        HeightRequest = 50,
                        Children =
                        {
                            //Content
                            new StackLayout
                            {
                                // This column holds only the avatar. Start on both axes keeps it
                                // at its natural size in the top-left instead of stretching, so
                                // the title column to its right gets the free width.
                                Padding = new Thickness(0),
                                Spacing = 0,
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Start,
                                Children =
                                {
                                    //User Avatar
                                    new Grid
                                    {
                                        // The minimum width and height of 32 match the Frame
                                        // inside, so the grid does not report a size smaller than
                                        // the avatar circle when the row lays out.
                                        Padding = new Thickness(0),
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalOptions = LayoutOptions.Start,
                                        MinimumWidthRequest = 32,
                                        MinimumHeightRequest = 32,
                                        Children =
                                        {
                                            new Frame
                                            {
                                                // CornerRadius 16 is half of the 32-point width and
                                                // height, so the frame draws as a circle. Zero
                                                // padding and centred options put the initials in
                                                // its middle. The border and text share the colour
                                                // #78939F. The label text is UserID passed through
                                                // UserToInitialsConverter, so what appears is
                                                // whatever that converter returns for the bound
                                                // value.
                                                BackgroundColor = Color.White,
                                                HeightRequest = 32,
                                                WidthRequest = 32,
                                                MinimumWidthRequest = 32,
                                                MinimumHeightRequest = 32,
                                                HorizontalOptions = LayoutOptions.Start,
                                                VerticalOptions = LayoutOptions.Start,
                                                CornerRadius = 16,
                                                Padding = new Thickness(0),
                                                BorderColor = Color.FromHex("#78939F"),
                                                HasShadow = false,
                                                Content = new Label { FontSize = 12, TextColor = Color.FromHex("#78939F"), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold }.Bind(Label.TextProperty, nameof(ChildAndTime.UserID), converter: StaticResource.UserToInitialsConverter)
                                            }
                                        }
                                    }
                                }
                            },
                            //Info Library Title
                            new StackLayout
                            {
                                Padding = new Thickness(0),
                                Spacing = 3,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children =
                                {
                                    new Label {
                                        // TailTruncation keeps the title on one line and cuts it
                                        // with an ellipsis, since the row height is fixed and a
                                        // wrapped title would not fit. The "Private" label and the
                                        // lock icon below have no bindings, so they appear on
                                        // every row. The "in" label and the tab-name label both
                                        // bind IsVisible to TabName through the same
                                        // EmptyStringTrueConverter, so they always show or hide
                                        // together.
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 12,
                                        LineBreakMode = LineBreakMode.TailTruncation,
                                    }.Bind(Label.TextProperty, nameof(InfoLibraryItem.Title)),
                                    //Line Indicator
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Padding = new Thickness(0),
                                        Spacing = 3,
                                        Children =
                                        {
                                            //Lock Icon
                                            new CachedImage
                                            {
                                                // The lock icon is sized 12 by 12, matching the
                                                // 12-point font of the labels beside it. Centre
                                                // vertical alignment lines it up with their text.
                                                Source = ImageSource.FromFile("lock_alt_solid_gray.png"),
                                                HeightRequest = 12,
                                                WidthRequest = 12,
                                                HorizontalOptions = LayoutOptions.Start,
                                                VerticalOptions = LayoutOptions.Center
                                            },
                                            //Line 1
                                            new Label {
                                                Text = "Private",
                                                TextColor = StaticResource.TPTeal.Color,
                                                FontSize = 12,
                                            },
                                            new Label {
                                                Text = "in",
                                                TextColor = StaticResource.TPTeal.Color,
                                                FontSize = 12,
                                            }.Bind(Label.IsVisibleProperty, nameof(InfoLibraryItem.TabName), converter: StaticResource.EmptyStringTrueConverter),
                                            //Line 2
                                            new Label {
                                                TextColor = StaticResource.TPTeal.Color,
                                                FontSize = 12,
                                                LineBreakMode = LineBreakMode.TailTruncation,
                                            }.Bind(Label.TextProperty, nameof(InfoLibraryItem.TabName))
                                                  .Bind(Label.IsVisibleProperty, nameof(InfoLibraryItem.TabName), converter: StaticResource.EmptyStringTrueConverter)
                                        }
                                    }
                                }
                            },
                            //Chevron Icon
                            new StackLayout
                            {
                                Padding = new Thickness(0,0,10,0),
                                Spacing = 0,
                                BackgroundColor = Color.Transparent,
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.Fill,
                                Children =
                                {
                                    new CachedImage
                                    {
                                        // The chevron column is pinned to the row's right edge
                                        // with 10 points of right padding and fills the row's
                                        // height. EndAndExpand takes the free vertical space above
                                        // the 10-by-10 image, so the image sits low in that column
                                        // rather than at its top.
                                        Source = ImageSource.FromFile("chevron_right_regular"),
                                        HeightRequest = 10,
                                        WidthRequest = 10,
                                        HorizontalOptions = LayoutOptions.End,
                                        VerticalOptions = LayoutOptions.EndAndExpand
                                    }
                                }
                            }
                        }
                    },
                    new BoxView {
                        HeightRequest = 2,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromRgb(226,226,226)
                                },
                }
            };

        }
        #endregion
    }
}
