/*
 * Lists the Payments page's parts: the action bar, the filter, sort and date-range labels, the
 * clear-all control, the no-results messages, the payments list, the empty-activity layout, the
 * action buttons and the state views. The fields stay null until the page assigns them, so any
 * code that uses them must run after that.
 */
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Payments
{
    /// <summary>
    /// The page's named elements: InitializeComponent (PaymentsPage.InitializeComponent.xaml.cs) builds them, and
    /// __InitComponentRuntime (PaymentsPage.RuntimeInitialization.xaml.cs) looks the same names up.
    /// </summary>
    public partial class PaymentsPage
    {
        private PageStackLayout PageLayout;
        private NavigationHeader PageHeader;
        private BodyAbsoluteLayout PageBody;
        private BaseStackLayout FeatureView;
        private BaseStackLayout MainLayout;
        private Frame ScheduledPaymentNotification;
        private BCLabel EntryTitleLabel;
        private ActionBar PaymentsActionBar;
        private BCLabel FilterByTypeLabel;
        /// <summary>
        /// FilterTypeLabel, SortTypeLabel, DateRangeFilterLabel and SearchTermLabel are Spans. Each
        /// is a run inside a neighbouring label's formatted text, so it can carry its own style
        /// apart from the caption around it.
        /// </summary>
        private Span FilterTypeLabel;
        private BCLabel SortByTypeLabel;
        private Span SortTypeLabel;
        private BCLabel DateRangeLabel;
        private Span DateRangeFilterLabel;
        /// <summary>
        /// This is a ListStackLayout, not a Button, so it has no Clicked event and needs a gesture
        /// recognizer to react to taps.
        /// </summary>
        private ListStackLayout ClearAllButton;
        private BCLabel ClearAllLabel;
        private BCLabel SearchBarNoResultsLabel;
        private Span SearchTermLabel;
        private BCLabel FilterNoResultsLabel;
        /// <summary>
        /// This is a ListView despite its name, so members that exist only on CollectionView do not
        /// apply to it.
        /// </summary>
        private ListView PaymentsCollectionView;
        private BaseStackLayout NoPaymentActivityLayout;
        private ListStackLayout ActionButtons;
        private PrimaryButton RequestPaymentButton;
        private PrimaryButton PayButton;
        private DisconnectedView DisconnectedView;
        private ErrorView ErrorView;
        private LoadingView LoadingView;
        private NavigationFooter PageFooter;
    }
}
