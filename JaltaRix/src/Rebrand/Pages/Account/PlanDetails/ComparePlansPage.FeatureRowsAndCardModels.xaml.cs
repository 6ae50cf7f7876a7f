/*
 * Builds the row template for the plan feature list on the compare-plans page, and defines the
 * plain data classes for a plan card and its feature entries. Each row pairs a fixed-size check
 * icon with a wrapping label. The label's bindings use the property names of PaywallCardFeature,
 * so a row shows that feature's text and font weight.
 */
using System;
using System.Collections.ObjectModel;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    public partial class ComparePlansPage : BaseSubPage
    {
        /// <summary>
        /// Each call returns a new template. Its factory lambda runs once for each item the list
        /// realizes, so no two rows share controls.
        /// </summary>
        private DataTemplate CreateFeatureItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var row = new ListStackLayout();
                row.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                row.SetValue(StackLayout.SpacingProperty, 12d);
                // The bottom-only padding of 16 spaces the rows apart without adding a gap above
                // the first row.
                row.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 0, 16));

                // The minimum sizes pin the container at 20 by 20, so a long wrapping label cannot
                // squeeze the icon.
                var iconContainer = new StackLayout
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    MinimumHeightRequest = 20,
                    MinimumWidthRequest = 20
                };

                var checkIcon = new SVGIcon
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    MinimumHeightRequest = 20,
                    MinimumWidthRequest = 20
                };
                checkIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-checkmark-circle.svg");

                iconContainer.Children.Add(checkIcon);
                row.Children.Add(iconContainer);

                var featureLabel = new BCLabel
                {
                    FontSize = 16,
                    TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"],
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                // These paths resolve against each row's BindingContext. A path that names no
                // property on the item leaves the default text or weight without any error.
                featureLabel.SetBinding(Label.TextProperty, new Binding("FeatureText"));
                featureLabel.SetBinding(Label.FontAttributesProperty, new Binding("FontAttributes"));

                row.Children.Add(featureLabel);
                return row;
            });
        }
    }

    /// <summary>
    /// Holds only auto-properties with no change notification, so changing a value after binding
    /// does not refresh the card.
    /// </summary>
    public class PaywallCard
    {
        public bool ShowFreeTrial { get; set; } = false;
        public bool ShowSelected { get; set; } = false;
        public string TitleText { get; set; }
        public string PriceText { get; set; }
        public string PriceSubText { get; set; }
        public string AccessPillText { get; set; }
        public Color AccessPillColor { get; set; }
        public ObservableCollection<PaywallCardFeature> FeatureItems { get; set; }
        public string ActionButtonText { get; set; }
        public bool ShowActionButton { get; set; } = false;
        /// <summary>
        /// Stays null unless it is assigned, so calling it needs a null check.
        /// </summary>
        public Action ButtonAction { get; set; } = null;
        public string CardBannerText { get; set; } = "Current plan";
        public string SecondaryActionButtonText { get; set; }
        public bool ShowSecondaryActionButton { get; set; } = false;
        public Action SecondaryButtonAction { get; set; } = null;
    }

    public class PaywallCardFeature
    {
        public string FeatureText { get; set; }
        /// <summary>
        /// Defaults to None, so a row is regular weight unless the item sets a value such as Bold.
        /// </summary>
        public FontAttributes FontAttributes { get; set; } = FontAttributes.None;
        public bool HasInfoCircle { get; set; } = false;
    }
}
