/*
 * Builds the plan-choice screen as a view tree in code and returns it as an object.
 * LoadDataTemplate creates a fresh ContentView with its own name scope, fills a scrolling column
 * with a logo and three plan cards, then adds a separator, a heading and a footer holding a page
 * indicator, a main button and a sign-in link. The tree is assembled from the inside out at the
 * end. Tap and click events go to handler methods on root. CreateBadge, ApplyShadow and
 * RegisterName keep badges, card shadows and element naming consistent, and warning CS1591
 * (missing XML doc comments) is switched off for the file.
 */
#pragma warning disable 1591

using JaltaRix.TPControls;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaltaRix.Pages.Navigation {
    public partial class UserOnboardingPage : global::JaltaRix.TPControls.ViewModelContentPage<global::JaltaRix.ViewModels.Navigation.UserOnboarding.UserOnboardingPageViewModel> {
        
        private sealed partial class PlanSelectionTemplate {
            /// <summary>
            /// Each call builds a new tree and a new NameScope, so names registered in one call
            /// never clash with those of an earlier call, and nothing is cached between calls.
            /// </summary>
            internal object LoadDataTemplate() {
                var contentView = new ContentView();
                // The scope is attached to contentView, so name lookups made from inside this tree
                // resolve against these registrations rather than against an outer scope.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(contentView, nameScope);

                // rootLayout gets a single child, background, which is stretched to cover it by
                // the proportional bounds below.
                var rootLayout = new AbsoluteLayout();

                var background = new StackLayout {
                    BackgroundColor = Color.White
                };
                // With AbsoluteLayoutFlags.All, all four rectangle values are proportions of the
                // parent, so (0, 0, 1, 1) means full width and full height from the top-left
                // corner.
                AbsoluteLayout.SetLayoutBounds(background, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.All);

                // Child order in this column is scroll view, separator, heading block and footer;
                // zero spacing means only their own margins and padding separate them.
                var pageLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0d, 35d, 0d, 30d),
                    Spacing = 0d
                };

                var scrollView = new ScrollView {
                    Padding = new Thickness(0d),
                    VerticalOptions = LayoutOptions.Fill
                };

                var plansLayout = new StackLayout {
                    Spacing = 0d,
                    Padding = new Thickness(0d, 0d, 0d, 20d)
                };

                var logoImage = new Image {
                    Source = ImageSource.FromFile("logo_dark.png"),
                    HeightRequest = 37d
                };
                // RegisterName both records the logo in this tree's scope and gives it a StyleId
                // if it has none.
                RegisterName(nameScope, "LogoImage", logoImage);
                plansLayout.Children.Add(logoImage);

                // Premium plan card
                var premiumPlanFrame = new Frame {
                    CornerRadius = 12f,
                    Padding = new Thickness(0d),
                    Margin = new Thickness(26d, 10d, 26d, 0d),
                    IsClippedToBounds = true,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    HeightRequest = 162d
                };
                RegisterName(nameScope, "PremiumPlanFrame", premiumPlanFrame);
                // The frame's own HasShadow is false, and its shadow look is set through the
                // toolkit's ShadowEffect attached values instead.
                ApplyShadow(premiumPlanFrame);
                // The recognizer sits on the frame itself, so a tap anywhere on the card,
                // including its image and labels, raises root.PremiumPlan_Clicked.
                var premiumPlanTap = new TapGestureRecognizer();
                premiumPlanTap.Tapped += root.PremiumPlan_Clicked;
                premiumPlanFrame.GestureRecognizers.Add(premiumPlanTap);

                // An AbsoluteLayout lets the background image, the text column and the ribbon
                // share one area, and later children draw over earlier ones, so the add order is
                // image, text, ribbon.
                var premiumLayout = new AbsoluteLayout {
                    Padding = new Thickness(0d),
                    Margin = new Thickness(0d),
                    BackgroundColor = Color.Blue
                };

                var premiumBackground = new Image {
                    Source = ImageSource.FromFile("mesh_gradient_bg.png"),
                    Aspect = Aspect.AspectFill
                };
                // The image covers the whole card, and AspectFill crops it rather than leaving
                // empty bands.
                AbsoluteLayout.SetLayoutBounds(premiumBackground, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(premiumBackground, AbsoluteLayoutFlags.All);
                premiumLayout.Children.Add(premiumBackground);

                // The large bottom padding keeps the last line of text clear of the card's lower
                // edge, which is fixed by the frame's HeightRequest of 162.
                var premiumContent = new StackLayout {
                    Padding = new Thickness(15d, 10d, 15d, 40d),
                    Spacing = 0d
                };
                AbsoluteLayout.SetLayoutBounds(premiumContent, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(premiumContent, AbsoluteLayoutFlags.All);
                premiumContent.Children.Add(new Label {
                    Text = "$24.99 per month",
                    TextColor = Color.White,
                    FontSize = 14d
                });
                premiumContent.Children.Add(new Label {
                    Text = "Premium",
                    TextColor = Color.White,
                    FontSize = 32d,
                    FontAttributes = FontAttributes.Bold
                });
                // CreateBadge returns a new frame on every call, so each card gets its own badge
                // even when the text and color are the same.
                premiumContent.Children.Add(CreateBadge("Website + mobile app access", Color.FromHex("#F5EE77")));
                premiumContent.Children.Add(new Label {
                    Text = "Get the most out of DraneVel. Enjoy access to all Premium features, including Video Calling, Accountable Payments, and more!",
                    TextColor = Color.White,
                    FontSize = 14d
                });
                premiumLayout.Children.Add(premiumContent);

                // The ribbon is rotated 45 degrees about its center and pushed partly past the
                // card's right edge; because the frame clips to its bounds, only a diagonal band
                // shows across the top-right corner.
                var trialRibbon = new StackLayout {
                    BackgroundColor = Color.FromHex("#2AB99A"),
                    Rotation = 45d,
                    Padding = new Thickness(0d),
                    Spacing = 0d
                };
                AbsoluteLayout.SetLayoutFlags(trialRibbon, AbsoluteLayoutFlags.All);
                // A proportional x places the child at (parentWidth - childWidth) * x, so on a
                // 300-wide card the ribbon is 207 wide and its left edge sits at 93 * 1.7 = 158.1,
                // running to 365.1. Vertically, on the 162-high card it is about 37.3 high, with
                // its top at (162 - 37.3) * 0.2, about 24.9.
                AbsoluteLayout.SetLayoutBounds(trialRibbon, new Rectangle(1.7, 0.2, 0.69, 0.23));
                trialRibbon.Children.Add(new Label {
                    Text = "30-day free trial",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12d,
                    TextColor = Color.FromHex("#212225")
                });
                premiumLayout.Children.Add(trialRibbon);

                // The frame's content is set only after all three layers have been added to
                // premiumLayout.
                premiumPlanFrame.Content = premiumLayout;
                plansLayout.Children.Add(premiumPlanFrame);

                // Standard plan card
                var standardPlanFrame = new Frame {
                    CornerRadius = 12f,
                    Padding = new Thickness(0d),
                    Margin = new Thickness(26d, 10d, 26d, 0d),
                    IsClippedToBounds = true,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Fill
                };
                RegisterName(nameScope, "StandardPlanFrame", standardPlanFrame);
                // The same shadow values as the premium card keep the two paid cards looking
                // alike.
                ApplyShadow(standardPlanFrame);
                var standardPlanTap = new TapGestureRecognizer();
                // Taps anywhere on this card raise root.StandardPlan_Clicked.
                standardPlanTap.Tapped += root.StandardPlan_Clicked;
                standardPlanFrame.GestureRecognizers.Add(standardPlanTap);

                // This card has no HeightRequest, so its height follows this column's content and
                // padding.
                var standardContent = new StackLayout {
                    Padding = new Thickness(15d, 12d, 15d, 12d),
                    Spacing = 5d,
                    BackgroundColor = Color.White
                };
                AbsoluteLayout.SetLayoutBounds(standardContent, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(standardContent, AbsoluteLayoutFlags.All);
                standardContent.Children.Add(new Label {
                    Text = "$9.99 per month",
                    TextColor = Color.FromHex("#3A3B41"),
                    FontSize = 14d
                });
                standardContent.Children.Add(new Label {
                    Text = "Standard",
                    TextColor = Color.FromHex("#316F5C"),
                    FontSize = 32d,
                    FontAttributes = FontAttributes.Bold
                });
                // This badge has the same text and color as the premium card's, while the free
                // card's uses a grey one.
                standardContent.Children.Add(CreateBadge("Website + mobile app access", Color.FromHex("#F5EE77")));
                standardContent.Children.Add(new Label {
                    Text = "Enjoy the ease of using our mobile app and access to some Premium features.",
                    TextColor = Color.FromHex("#3A3B41"),
                    FontFamily = "sans-serif-medium",
                    FontSize = 14d
                });
                standardPlanFrame.Content = standardContent;
                plansLayout.Children.Add(standardPlanFrame);

                // Free plan card
                var freePlanFrame = new Frame {
                    CornerRadius = 12f,
                    Padding = new Thickness(0d),
                    Margin = new Thickness(26d, 10d, 26d, 0d),
                    IsClippedToBounds = true,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Fill
                };

                var freeContent = new StackLayout {
                    Padding = new Thickness(15d, 12d, 15d, 12d),
                    Spacing = 0d,
                    BackgroundColor = Color.Transparent
                };
                AbsoluteLayout.SetLayoutBounds(freeContent, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(freeContent, AbsoluteLayoutFlags.All);
                freeContent.Children.Add(new Label {
                    Text = "Free",
                    TextColor = Color.FromHex("#316F5C"),
                    FontSize = 32d,
                    FontAttributes = FontAttributes.Bold
                });
                // The grey badge marks the web-only plan, in contrast to the yellow badge on the
                // two paid cards.
                freeContent.Children.Add(CreateBadge("Website access only", Color.FromHex("#E1E1E8")));
                freeContent.Children.Add(new Label {
                    Text = "Access our basic features on DraneVel.example.",
                    TextColor = Color.FromHex("#3A3B41"),
                    FontSize = 14d
                });
                freePlanFrame.Content = freeContent;
                plansLayout.Children.Add(freePlanFrame);

                // Only the logo and the cards scroll; the separator, heading and footer are
                // siblings of the scroll view and stay in place below it.
                scrollView.Content = plansLayout;
                pageLayout.Children.Add(scrollView);

                // A one-unit-high rule inset 36 on each side, colored through fill, stroke and
                // background alike.
                var separator = new Xamarin.Forms.Shapes.Line {
                    HeightRequest = 1d,
                    Fill = new SolidColorBrush(Color.FromHex("#d1d1db")),
                    Stroke = new SolidColorBrush(Color.FromHex("#d1d1db")),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#D1D1DB"),
                    Margin = new Thickness(36d, 0d, 36d, 0d)
                };
                pageLayout.Children.Add(separator);

                var detailsLayout = new StackLayout {
                    Padding = new Thickness(20d, 0d, 20d, 10d),
                    Spacing = 20d
                };
                var detailsLabel = new Label {
                    Text = "Which plan is right for you?",
                    TextColor = Color.FromHex("#316F5C"),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    FontSize = 32d
                };
                // Registered so the heading can be found by name within this tree's scope.
                RegisterName(nameScope, "DetailsLabel", detailsLabel);
                detailsLayout.Children.Add(detailsLabel);
                pageLayout.Children.Add(detailsLayout);

                // EndAndExpand makes the footer take the column's leftover height and sit at the
                // bottom of it, keeping the button and link low on tall screens.
                var footerLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(20d, 0d, 20d, 0d),
                    Spacing = 20d
                };

                // Position is zero-based, so 2 out of a Count of 3 marks the last dot as selected;
                // IsEnabled false keeps the dots display-only.
                var indicator = new IndicatorView {
                    Position = 2,
                    Count = 3,
                    IndicatorColor = Color.FromHex("#B2B2B2"),
                    SelectedIndicatorColor = Color.Black,
                    IsEnabled = false
                };
                RegisterName(nameScope, "Indicator", indicator);
                footerLayout.Children.Add(indicator);

                var buttonLayout = new StackLayout {
                    Padding = new Thickness(60d, 0d, 60d, 0d),
                    Spacing = 0d
                };
                // BrandButton comes from the app's TPControls namespace and is set up like a
                // Button here, with a pill shape from CornerRadius 20.
                var createAccountButton = new BrandButton {
                    Text = "Get started",
                    TextColor = Color.FromHex("#212225"),
                    FontSize = 16d,
                    FontAttributes = FontAttributes.Bold,
                    BackgroundColor = Color.FromHex("#2AB99A"),
                    CornerRadius = 20
                };
                RegisterName(nameScope, "CreateAccountButton", createAccountButton);
                // Pressing the button raises root.CreateAccountButtonPage3_Clicked.
                createAccountButton.Clicked += root.CreateAccountButtonPage3_Clicked;
                buttonLayout.Children.Add(createAccountButton);
                footerLayout.Children.Add(buttonLayout);

                var signInLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal
                };
                // The recognizer is on the whole horizontal row, so tapping either the label or
                // the chevron image raises root.SkipOnboardingPage3_Tapped.
                var signInTap = new TapGestureRecognizer();
                signInTap.Tapped += root.SkipOnboardingPage3_Tapped;
                signInLayout.GestureRecognizers.Add(signInTap);

                var skipOnboardingLabel = new Label {
                    Text = "Sign in to an existing account",
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#561234"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16d
                };
                RegisterName(nameScope, "SkipOnboardingLabel", skipOnboardingLabel);
                signInLayout.Children.Add(skipOnboardingLabel);
                signInLayout.Children.Add(new Image {
                    Source = ImageSource.FromFile("east_chevron_purple.png")
                });
                footerLayout.Children.Add(signInLayout);

                // The tree is closed from the inside out, and rootLayout becomes the content of
                // contentView, the object the caller receives.
                pageLayout.Children.Add(footerLayout);
                background.Children.Add(pageLayout);
                rootLayout.Children.Add(background);
                contentView.Content = rootLayout;
                return contentView;
            }

            /// <summary>
            /// Returns a new frame on each call because a Xamarin.Forms element can have only one
            /// parent. HorizontalOptions Start lets the badge shrink to its text instead of
            /// spanning the card.
            /// </summary>
            private static Frame CreateBadge(string text, Color backgroundColor) {
                return new Frame {
                    HasShadow = false,
                    BackgroundColor = backgroundColor,
                    CornerRadius = 8f,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(12d, 2d, 12d, 2d),
                    Content = new Label {
                        Text = text,
                        FontSize = 12d
                    }
                };
            }

            /// <summary>
            /// Sets four ShadowEffect attached values: black, at 0.3 opacity, blurred over a radius
            /// of 10 and shifted 2 units downward.
            /// </summary>
            private static void ApplyShadow(Frame frame) {
                frame.SetValue(ShadowEffect.ColorProperty, Color.Black);
                frame.SetValue(ShadowEffect.OpacityProperty, 0.3);
                frame.SetValue(ShadowEffect.RadiusProperty, 10d);
                frame.SetValue(ShadowEffect.OffsetYProperty, 2d);
            }

            /// <summary>
            /// Registers the element in the given scope under name, then uses the same name as its
            /// StyleId.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element) {
                nameScope.RegisterName(name, element);
                // A StyleId that is already set is left as it is; only a null one is filled in
                // with the registered name.
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }
        }
    }
}
