/*
 * Builds the first onboarding slide in code as three stacked layers. The bottom layer is a muted,
 * looping full-screen video, covered by a translucent black overlay. On top sit a logo, a tagline,
 * a page indicator, a "Get started" button and a sign-in link. All three layers are children of
 * one AbsoluteLayout and are stretched to its full size. The video's visibility follows
 * ShowVideoBackground on the inherited binding context, and the button and link hand off to
 * handlers elsewhere in this partial class.
 */
using System;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using JaltaRix.TPControls;

namespace JaltaRix.Pages.Navigation
{
    public partial class UserOnboardingPage
    {
        /// <summary>
        /// Each call builds a new view tree and subscribes new handlers. The result is typed as
        /// object but is a ContentView wrapping the layered layout.
        /// </summary>
        private object LoadOnboardingSlide()
        {
            // Under AbsoluteLayoutFlags.All these values are proportional, so (0, 0, 1, 1) places
            // a child at the top-left corner with 100% of the parent's width and height.
            var fullBounds = new Rectangle(0d, 0d, 1d, 1d);

            // Volume 0 keeps the background silent, and InputTransparent lets touches pass through
            // the video instead of being consumed by it.
            var videoBackground = new MediaElement
            {
                Source = MediaSource.FromUri(new Uri("ms-appx:///onboarding.mp4")),
                Aspect = Aspect.AspectFill,
                AutoPlay = true,
                Volume = 0d,
                IsLooping = true,
                ShowsPlaybackControls = false,
                InputTransparent = true
            };
            AbsoluteLayout.SetLayoutBounds(videoBackground, fullBounds);
            AbsoluteLayout.SetLayoutFlags(videoBackground, AbsoluteLayoutFlags.All);
            // The path resolves against whatever BindingContext the returned view inherits, so the
            // video can be hidden without rebuilding the slide.
            videoBackground.SetBinding(VisualElement.IsVisibleProperty, "ShowVideoBackground");

            // At 65% opacity the black box dims the video so the white text and icons on top stay
            // legible.
            var overlay = new BoxView
            {
                Color = Color.Black,
                Opacity = 0.65
            };
            AbsoluteLayout.SetLayoutBounds(overlay, fullBounds);
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);

            var logoImage = new Image
            {
                StyleId = "LogoImage",
                Source = "logo_white.png",
                HeightRequest = 37d
            };

            var detailsLabel = new Label
            {
                StyleId = "DetailsLabel",
                Text = "Co-parenting in one easy app, so you can focus on what matters most.",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                FontSize = 32d,
                Margin = new Thickness(0d, 0d, 0d, 40d)
            };

            // The indicator is fixed at the first of three dots and disabled, so it only displays
            // progress and cannot be used to change slides.
            var indicator = new IndicatorView
            {
                StyleId = "Indicator",
                Position = 0,
                Count = 3,
                IndicatorColor = new Color(0.45490196347236633, 0.4627451002597809, 0.47843137383461, 1d),
                SelectedIndicatorColor = Color.White,
                IsEnabled = false
            };

            var createAccountButton = new BrandButton
            {
                StyleId = "CreateAccountButton",
                Text = "Get started",
                TextColor = new Color(0.12941177189350128, 0.13333334028720856, 0.14509804546833038, 1d),
                FontSize = 16d,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = new Color(0.16470588743686676, 0.7254902124404907, 0.6039215922355652, 1d),
                CornerRadius = 20
            };
            createAccountButton.Clicked += CreateAccountButtonPage1_Clicked;

            // The 60-unit side padding adds to bottomLayout's 20, which insets the button 80 units
            // from each side of the content area.
            var buttonLayout = new StackLayout
            {
                Padding = new Thickness(60d, 0d, 60d, 0d),
                Spacing = 0d
            };
            buttonLayout.Children.Add(createAccountButton);

            var skipOnboardingLabel = new Label
            {
                StyleId = "SkipOnboardingLabel",
                Text = "Sign in to an existing account",
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = 16d,
                FontAttributes = FontAttributes.Bold
            };

            var chevronImage = new Image
            {
                Source = "east_chevron_white.png"
            };

            // The recognizer is attached to the whole horizontal stack, so a tap on either the
            // label or the chevron triggers the skip handler.
            var skipOnboardingTap = new TapGestureRecognizer();
            skipOnboardingTap.Tapped += SkipOnboardingPage1_Tapped;

            var skipOnboardingLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            skipOnboardingLayout.GestureRecognizers.Add(skipOnboardingTap);
            skipOnboardingLayout.Children.Add(skipOnboardingLabel);
            skipOnboardingLayout.Children.Add(chevronImage);

            // EndAndExpand lets this stack take the leftover height and pushes its children to the
            // bottom, leaving the logo alone at the top.
            var bottomLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(20d, 0d, 20d, 0d),
                Spacing = 20d
            };
            bottomLayout.Children.Add(detailsLabel);
            bottomLayout.Children.Add(indicator);
            bottomLayout.Children.Add(buttonLayout);
            bottomLayout.Children.Add(skipOnboardingLayout);

            var contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 40d, 0d, 30d),
                Spacing = 20d
            };
            contentLayout.Children.Add(logoImage);
            contentLayout.Children.Add(bottomLayout);

            // The transparent background lets the overlay and video show through behind the
            // content.
            var foregroundLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(foregroundLayout, fullBounds);
            AbsoluteLayout.SetLayoutFlags(foregroundLayout, AbsoluteLayoutFlags.All);
            foregroundLayout.Children.Add(contentLayout);

            // Children are drawn in the order they are added, so the video sits at the back, the
            // overlay in the middle and the foreground in front.
            var layout = new AbsoluteLayout();
            layout.Children.Add(videoBackground);
            layout.Children.Add(overlay);
            layout.Children.Add(foregroundLayout);

            return new ContentView
            {
                Content = layout
            };
        }
    }
}
