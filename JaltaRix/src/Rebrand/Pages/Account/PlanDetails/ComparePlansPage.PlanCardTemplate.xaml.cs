/*
 * Builds the visual tree for one plan card and returns its outer ContentView, so a DataTemplate
 * can call it once per item it shows. Text, visibility, the pill colour and the feature list come
 * from bindings on the card's binding context, while fonts, sizes and palette colours are fixed
 * here. Colours are looked up through FindStaticResource, which searches the loader's parentValues
 * chain and then the application resources. The feature list gets its own nested loader whose
 * parent chain starts with this card's elements. Every card's buttons and tap gesture are wired to
 * handlers on the same root object.
 */
using System;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
	public partial class ComparePlansPage : global::JaltaRix.Rebrand.Xaml.Controls.BaseSubPage
	{
		private sealed partial class PlanCardLoader
		{
			/// <summary>
			/// Creates every element up front, then configures and nests them innermost first,
			/// attaching the finished tree to cardContainer last. Each call yields a fresh tree, so
			/// no element is shared between cards.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cardContainer = new ContentView();
				var cardFrame = new Frame();
				var cardLayout = new StackLayout();
				var bannerLayout = new StackLayout();
				var bannerLabel = new BCLabel();
				var contentLayout = new StackLayout();
				var priceLayout = new ListStackLayout();
				var priceLabel = new BCLabel();
				var priceSubLabel = new BCLabel();
				var accessPillFrame = new Frame();
				var accessPillLabel = new BCLabel();
				var featureList = new CollectionView();
				var featureTemplate = new DataTemplate();
				var trialLabel = new BCLabel();
				var divider = new BoxView();
				var actionButton = new PrimaryButton();
				var secondaryActionButton = new Button();
				var fullPriceLabelLayout = new StackLayout();
				var fullPriceTapGesture = new TapGestureRecognizer();
				var seeFullPriceLabel = new BCLabel();
				var arrowIcon = new SVGIcon();

				// Each card gets its own name scope on its outer view, so the two registered names
				// can repeat across cards without clashing.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cardContainer, nameScope);
				((INameScope)nameScope).RegisterName("FullPriceLabelLayout", fullPriceLabelLayout);
				// StyleId is filled from the registered name only when it is still null, so an
				// existing value is kept.
				if (fullPriceLabelLayout.StyleId == null)
				{
					fullPriceLabelLayout.StyleId = "FullPriceLabelLayout";
				}
				((INameScope)nameScope).RegisterName("SeeFullPriceLabel", seeFullPriceLabel);
				if (seeFullPriceLabel.StyleId == null)
				{
					seeFullPriceLabel.StyleId = "SeeFullPriceLabel";
				}

				cardContainer.Padding = new Thickness(20.0, 0.0, 20.0, 42.0);

				cardFrame.HasShadow = false;
				cardFrame.Padding = new Thickness(0.0);
				cardFrame.Margin = new Thickness(0.0);
				cardFrame.CornerRadius = 16f;
				cardFrame.BackgroundColor = Color.White;
				cardFrame.IsClippedToBounds = true;
				// The shadow effect gets explicit settings only on Android (opacity 0.7, black,
				// radius 7). On other platforms each property is set to its default value.
				bool isAndroid = Device.RuntimePlatform == Device.Android;
				cardFrame.SetValue(ShadowEffect.OpacityProperty, isAndroid ? (object)0.7 : ShadowEffect.OpacityProperty.DefaultValue);
				cardFrame.SetValue(ShadowEffect.ColorProperty, isAndroid ? (object)Color.Black : ShadowEffect.ColorProperty.DefaultValue);
				cardFrame.SetValue(ShadowEffect.RadiusProperty, isAndroid ? (object)7.0 : ShadowEffect.RadiusProperty.DefaultValue);

				cardLayout.Padding = new Thickness(0.0, 0.0, 0.0, 0.0);
				cardLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
				cardLayout.VerticalOptions = LayoutOptions.Start;
				cardLayout.Spacing = 10.0;

				// The banner is shown only when ShowSelected is true. Its colour comes from the
				// resource chain, so a parent dictionary can override the application palette.
				bannerLayout.BackgroundColor = (Color)FindStaticResource("PrimaryMediumGreen");
				bannerLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
				bannerLayout.VerticalOptions = LayoutOptions.Start;
				bannerLayout.Padding = new Thickness(5.0);
				bannerLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowSelected");

				bannerLabel.SetBinding(Label.TextProperty, "CardBannerText");
				bannerLabel.HorizontalOptions = LayoutOptions.Center;
				bannerLabel.FontSize = 14.0;
				bannerLabel.FontFamily = "RobotoMedium";
				bannerLabel.TextColor = (Color)FindStaticResource("NeutralsDarkGray");
				bannerLayout.Children.Add(bannerLabel);
				cardLayout.Children.Add(bannerLayout);

				contentLayout.Spacing = 10.0;
				contentLayout.Padding = new Thickness(11.0, 20.0, 20.0, 40.0);
				contentLayout.BackgroundColor = Color.White;
				contentLayout.Margin = new Thickness(0.0);
				contentLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
				contentLayout.VerticalOptions = LayoutOptions.Start;

				// A spacing of 2 keeps the price and its sub-text visually grouped, compared with
				// the 10-unit gaps used elsewhere in the card.
				priceLayout.Spacing = 2.0;

				priceLabel.SetBinding(Label.TextProperty, "PriceText");
				priceLabel.FontSize = 36.0;
				priceLabel.HorizontalOptions = LayoutOptions.Center;
				priceLabel.VerticalOptions = LayoutOptions.Start;
				priceLabel.TextColor = (Color)FindStaticResource("NeutralsCharcoal");
				priceLabel.FontFamily = "RobotoMedium";
				priceLayout.Children.Add(priceLabel);

				priceSubLabel.SetBinding(Label.TextProperty, "PriceSubText");
				priceSubLabel.FontSize = 16.0;
				priceSubLabel.HorizontalOptions = LayoutOptions.Center;
				priceSubLabel.VerticalOptions = LayoutOptions.Start;
				priceSubLabel.TextColor = (Color)FindStaticResource("NeutralsCharcoal");
				priceLayout.Children.Add(priceSubLabel);
				contentLayout.Children.Add(priceLayout);

				// The pill background is bound, so the view model decides its colour per plan. The
				// label text colour inside it stays fixed.
				accessPillFrame.SetBinding(VisualElement.BackgroundColorProperty, "AccessPillColor");
				accessPillFrame.Padding = new Thickness(10.0, 3.0, 10.0, 3.0);
				accessPillFrame.CornerRadius = 10f;
				accessPillFrame.HasShadow = false;
				accessPillFrame.HorizontalOptions = LayoutOptions.Center;

				accessPillLabel.SetBinding(Label.TextProperty, "AccessPillText");
				accessPillLabel.HorizontalOptions = LayoutOptions.Center;
				accessPillLabel.TextColor = (Color)FindStaticResource("NeutralsDarkGray");
				accessPillLabel.FontSize = 14.0;
				accessPillFrame.Content = accessPillLabel;
				contentLayout.Children.Add(accessPillFrame);

				featureList.SetBinding(ItemsView.ItemsSourceProperty, "FeatureItems");
				featureList.Margin = new Thickness(0.0, 10.0, 0.0, 0.0);
				featureList.HorizontalOptions = LayoutOptions.FillAndExpand;
				featureList.VerticalOptions = LayoutOptions.StartAndExpand;
				// Builds the parent chain for the nested feature-item loader by putting this
				// card's own elements ahead of the inherited parents. For example, with 3
				// inherited entries the array has 9 slots: indices 0 to 5 hold featureTemplate up
				// to cardContainer, and indices 6 to 8 hold the copied parents. Resource lookups
				// in the feature rows therefore check the nearest elements first.
				var featureItemTemplate = new PlanCardLoader.FeatureItemLoader();
				var featureParentValues = new object[parentValues.Length + 6];
				Array.Copy(parentValues, 0, featureParentValues, 6, parentValues.Length);
				featureParentValues[0] = featureTemplate;
				featureParentValues[1] = featureList;
				featureParentValues[2] = contentLayout;
				featureParentValues[3] = cardLayout;
				featureParentValues[4] = cardFrame;
				featureParentValues[5] = cardContainer;
				featureItemTemplate.parentValues = featureParentValues;
				featureItemTemplate.root = root;
				((IDataTemplate)featureTemplate).LoadTemplate = featureItemTemplate.LoadDataTemplate;
				featureList.ItemTemplate = featureTemplate;
				contentLayout.Children.Add(featureList);

				// This text and its visibility are fixed, so the label appears on every card
				// whatever the bound data.
				trialLabel.Text = "One free Premium or Standard Trial per account. You can cancel your subscription anytime during the trial period.";
				trialLabel.FontSize = 14.0;
				trialLabel.HorizontalTextAlignment = TextAlignment.Center;
				trialLabel.HorizontalOptions = LayoutOptions.Center;
				trialLabel.Margin = new Thickness(50.0, 0.0, 50.0, 0.0);
				trialLabel.TextColor = (Color)FindStaticResource("NeutralsGray");
				trialLabel.VerticalOptions = LayoutOptions.End;
				trialLabel.IsVisible = true;
				contentLayout.Children.Add(trialLabel);

				divider.HorizontalOptions = LayoutOptions.FillAndExpand;
				divider.HeightRequest = 1.0;
				// The negative margins widen the divider past contentLayout's padding. On the
				// right, the padding is 20, so the line reaches the frame edge. On the left, the
				// padding is only 11, so the line runs 9 units further and is cut off because
				// cardFrame clips to its bounds.
				divider.Margin = new Thickness(-20.0, 0.0, -20.0, 0.0);
				divider.Color = new Color(0.8392156958580017, 0.8352941274642944, 0.8392156958580017, 1.0);
				contentLayout.Children.Add(divider);

				// Visibility and text are bound, while the click goes to a handler on root that
				// every card shares. Removing that subscription would leave the button inert
				// without any error.
				actionButton.SetBinding(Button.TextProperty, "ActionButtonText");
				actionButton.SetBinding(VisualElement.IsVisibleProperty, "ShowActionButton");
				actionButton.Clicked += root.CardActionButton_Clicked;
				actionButton.HorizontalOptions = LayoutOptions.Center;
				actionButton.VerticalOptions = LayoutOptions.End;
				actionButton.Margin = new Thickness(0.0, 32.0, 0.0, 0.0);
				contentLayout.Children.Add(actionButton);

				secondaryActionButton.SetBinding(Button.TextProperty, "SecondaryActionButtonText");
				secondaryActionButton.FontSize = 16.0;
				secondaryActionButton.Margin = new Thickness(0.0, 32.0, 0.0, 0.0);
				secondaryActionButton.Padding = new Thickness(30.0, 0.0, 30.0, 0.0);
				secondaryActionButton.BorderColor = (Color)FindStaticResource("PrimaryDarkGreen");
				secondaryActionButton.BorderWidth = 1.0;
				secondaryActionButton.TextColor = (Color)FindStaticResource("PrimaryDarkGreen");
				secondaryActionButton.CornerRadius = 20;
				secondaryActionButton.HorizontalOptions = LayoutOptions.Center;
				secondaryActionButton.BackgroundColor = Color.White;
				secondaryActionButton.VerticalOptions = LayoutOptions.End;
				// TextTransform.None keeps the bound text's casing as supplied.
				secondaryActionButton.TextTransform = TextTransform.None;
				secondaryActionButton.Clicked += root.CardSecondaryActionButton_Clicked;
				// The secondary button's visibility is bound separately from the primary one, so a
				// card may show either button, both or neither.
				secondaryActionButton.SetBinding(VisualElement.IsVisibleProperty, "ShowSecondaryActionButton");
				secondaryActionButton.HeightRequest = 40.0;
				// Setting the minimum height equal to the requested 40 stops the layout from
				// shrinking the button below that height.
				secondaryActionButton.MinimumHeightRequest = 40.0;
				contentLayout.Children.Add(secondaryActionButton);

				fullPriceLabelLayout.Margin = new Thickness(0.0);
				fullPriceLabelLayout.Padding = new Thickness(0.0, 6.0, 0.0, 0.0);
				fullPriceLabelLayout.Orientation = StackOrientation.Horizontal;
				fullPriceLabelLayout.HorizontalOptions = LayoutOptions.Center;
				fullPriceLabelLayout.BackgroundColor = Color.Transparent;
				fullPriceLabelLayout.Spacing = 20.0;
				// The tap gesture is attached to the whole horizontal layout, not to the label, so
				// tapping either the label or the arrow triggers the same root handler.
				fullPriceTapGesture.Tapped += root.SeeFullPrice_TappedAsync;
				fullPriceLabelLayout.GestureRecognizers.Add(fullPriceTapGesture);

				seeFullPriceLabel.Text = "See full price comparison";
				seeFullPriceLabel.TextColor = (Color)FindStaticResource("PrimaryPurple");
				seeFullPriceLabel.FontFamily = "RobotoMedium";
				seeFullPriceLabel.VerticalOptions = LayoutOptions.StartAndExpand;
				seeFullPriceLabel.HorizontalOptions = LayoutOptions.Fill;
				seeFullPriceLabel.FontSize = 16.0;
				seeFullPriceLabel.Padding = new Thickness(0.0);
				fullPriceLabelLayout.Children.Add(seeFullPriceLabel);

				// The icon is sized 21 by 13 with minimums to match, so it keeps that size. It is
				// then rotated 180 degrees, turning the named arrow resource to point the opposite
				// way.
				arrowIcon.SetValue(SVGIcon.ResourceIdProperty, "arrow-left.svg");
				arrowIcon.WidthRequest = 21.0;
				arrowIcon.MinimumWidthRequest = 21.0;
				arrowIcon.HeightRequest = 13.0;
				arrowIcon.MinimumHeightRequest = 13.0;
				arrowIcon.HorizontalOptions = LayoutOptions.Fill;
				arrowIcon.VerticalOptions = LayoutOptions.Center;
				arrowIcon.Rotation = 180.0;
				// Padding is set through the layout's bindable property directly on the icon
				// rather than through a typed property.
				arrowIcon.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0.0));
				arrowIcon.Margin = new Thickness(0.0);
				fullPriceLabelLayout.Children.Add(arrowIcon);
				contentLayout.Children.Add(fullPriceLabelLayout);

				// contentLayout is added after the banner, so the banner stays on top inside the
				// frame.
				cardLayout.Children.Add(contentLayout);
				cardFrame.Content = cardLayout;
				cardContainer.Content = cardFrame;
				return cardContainer;
			}

			/// <summary>
			/// Returns the first match for the key, walking parentValues in order from nearest to
			/// farthest. Only entries that are VisualElements are searched. When nothing matches,
			/// it falls back to Application.Current.Resources with no further fallback. The caller
			/// casts the result to Color, so a value of another type fails at that cast.
			/// </summary>
			private object FindStaticResource(string key)
			{
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
					{
						return value;
					}
				}
				return Application.Current.Resources[key];
			}
		}
	}
}
