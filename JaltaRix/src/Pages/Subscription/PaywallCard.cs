/*
 * Plain data holders for one subscription paywall card and its feature lines. They contain no
 * logic, and their auto-properties raise no change notifications; only the feature list is an
 * observable collection that a bound view can track.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace JaltaRix.Pages.Subscription
{
    public class PaywallCard
    {
        public bool ShowFreeTrial { get; set; }
        public bool ShowSelected { get; set; }
        public string? TitleText { get; set; }
        public string? PriceText { get; set; }
        public string? PriceSubText { get; set; }
        public string? AccessPillText { get; set; }
        public Color AccessPillColor { get; set; }
        public ObservableCollection<PaywallCardFeature>? FeatureItems { get; set; }
        public string? ActionButtonText { get; set; }
        public bool ShowActionButton { get; set; }
        /// <summary>
        /// Nullable callback with no default, so any code that runs it must handle null.
        /// </summary>
        public Action? ButtonAction { get; set; }

    }
    public class PaywallCardFeature
    {
        public string? FeatureText { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public bool HasInfoCircle { get; set; }
    }

    
}
