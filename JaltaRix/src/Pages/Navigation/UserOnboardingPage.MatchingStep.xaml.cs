/*
 * Builds, in code, the onboarding step asking the user and a co-parent to each create and match
 * accounts, with buttons to create an account or sign in. CreateMatchingStepView nests a logo, an
 * illustration, text, a page indicator and two actions in stacked layouts. It places them on a
 * white background that fills an AbsoluteLayout and wraps that in a ContentView. The
 * create-account click and the sign-in tap go to the page's own handlers. Key controls are then
 * registered by name in a new name scope on the returned root, which also gives them matching
 * StyleIds.
 */
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Navigation.UserOnboarding;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Navigation
{
	public partial class UserOnboardingPage : ViewModelContentPage<UserOnboardingPageViewModel>
	{
		/// <summary>
		/// Each call builds a fresh view tree and subscribes the page's handlers to that tree's
		/// controls.
		/// </summary>
		View CreateMatchingStepView()
		{
			var logoImage = new Image
			{
				Source = "logo_dark.png",
				HeightRequest = 37d
			};

			var matchingImageFrame = new Frame
			{
				HasShadow = false,
				CornerRadius = 12f,
				Padding = new Thickness(0d),
				WidthRequest = 400d,
				HeightRequest = 300d,
				Margin = new Thickness(10d),
				IsClippedToBounds = true,
				Content = new Image { Source = "onboarding_matching.png" }
			};

			var detailsLabel = new Label
			{
				Text = "Get started today!",
				TextColor = Color.FromHex("#316F5C"),
				FontAttributes = FontAttributes.Bold,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				FontSize = 32d
			};

			var subDetailsLabel = new Label
			{
				Text = "To use DraneVel, you and your co-parent must each create an account, match your accounts, and then choose a plan.",
				TextColor = Color.FromHex("#3A3B41"),
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				FontSize = 16d,
				Margin = new Thickness(0d, 0d, 0d, 40d)
			};

			var detailsLayout = new StackLayout
			{
				Padding = new Thickness(20d, 0d, 20d, 20d),
				Spacing = 8d
			};
			detailsLayout.Children.Add(detailsLabel);
			detailsLayout.Children.Add(subDetailsLabel);

			// Position is zero-based, so 1 with a Count of 3 highlights the middle dot, marking
			// this as the second of three steps.
			var indicator = new IndicatorView
			{
				Position = 1,
				Count = 3,
				IndicatorColor = Color.FromHex("#B2B2B2"),
				SelectedIndicatorColor = Color.Black,
				IsEnabled = false
			};

			var createAccountButton = new BrandButton
			{
				Text = "Create your account",
				TextColor = Color.FromHex("#212225"),
				FontSize = 16d,
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = Color.FromHex("#2AB99A"),
				CornerRadius = 20
			};
			createAccountButton.Clicked += CreateAccountButtonPage2_Clicked;

			var createAccountLayout = new StackLayout
			{
				Padding = new Thickness(60d, 0d, 60d, 0d),
				Spacing = 0d
			};
			createAccountLayout.Children.Add(createAccountButton);

			var skipOnboardingLabel = new Label
			{
				Text = "Sign in to an existing account",
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.FromHex("#561234"),
				FontSize = 16d
			};

			// The tap recognizer is attached to the whole horizontal row, so tapping either the
			// label or the chevron image raises it.
			var skipOnboardingTap = new TapGestureRecognizer();
			skipOnboardingTap.Tapped += SkipOnboardingPage2_Tapped;

			var skipOnboardingLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal
			};
			skipOnboardingLayout.GestureRecognizers.Add(skipOnboardingTap);
			skipOnboardingLayout.Children.Add(skipOnboardingLabel);
			skipOnboardingLayout.Children.Add(new Image { Source = "east_chevron_purple.png" });

			// EndAndExpand lets this block take the leftover vertical space and place itself at
			// the bottom of it, which pushes the actions toward the lower edge.
			var actionsLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Padding = new Thickness(20d, 0d, 20d, 0d),
				Spacing = 20d
			};
			actionsLayout.Children.Add(indicator);
			actionsLayout.Children.Add(createAccountLayout);
			actionsLayout.Children.Add(skipOnboardingLayout);

			var contentLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0d, 40d, 0d, 30d),
				Spacing = 0d
			};
			contentLayout.Children.Add(logoImage);
			contentLayout.Children.Add(matchingImageFrame);
			contentLayout.Children.Add(detailsLayout);
			contentLayout.Children.Add(actionsLayout);

			var backgroundLayout = new StackLayout
			{
				BackgroundColor = Color.White
			};
			// With the flags set to All, the rectangle (0,0,1,1) is proportional: it starts at the
			// origin and spans 100% of the width and height, so the white background covers the
			// whole AbsoluteLayout.
			AbsoluteLayout.SetLayoutBounds(backgroundLayout, new Rectangle(0d, 0d, 1d, 1d));
			AbsoluteLayout.SetLayoutFlags(backgroundLayout, AbsoluteLayoutFlags.All);
			backgroundLayout.Children.Add(contentLayout);

			var absoluteLayout = new AbsoluteLayout();
			absoluteLayout.Children.Add(backgroundLayout);

			var root = new ContentView
			{
				Content = absoluteLayout
			};

			// The scope is attached to root, so calling FindByName on this view resolves the six
			// names registered below; each name must be distinct within the scope.
			var nameScope = new NameScope();
			NameScope.SetNameScope(root, nameScope);
			RegisterTemplateName(nameScope, "LogoImage", logoImage);
			RegisterTemplateName(nameScope, "DetailsLabel", detailsLabel);
			RegisterTemplateName(nameScope, "SubDetailsLabel", subDetailsLabel);
			RegisterTemplateName(nameScope, "Indicator", indicator);
			RegisterTemplateName(nameScope, "CreateAccountButton", createAccountButton);
			RegisterTemplateName(nameScope, "SkipOnboardingLabel", skipOnboardingLabel);

			return root;
		}

		/// <summary>
		/// Registers element under name in the given scope and, only if it has no StyleId yet, uses
		/// that same name as its StyleId; an existing StyleId is left unchanged.
		/// </summary>
		static void RegisterTemplateName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			if (element.StyleId == null)
			{
				element.StyleId = name;
			}
		}
	}
}
