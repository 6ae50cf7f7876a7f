/*
 * Declares the named elements of the Android call details page: header and footer, title and
 * detail texts, upgrade, transcript, processing, error, loading and disconnected views, and the
 * play and upgrade buttons. Each field is null until InitializeComponent assigns it. A renamed
 * field must be renamed in that file too.
 */
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    /// <summary>
    /// The named elements that InitializeComponent (AndroidCallDetailsPage.InitializeComponent.xaml.cs) builds in code.
    /// </summary>
    public partial class AndroidCallDetailsPage
    {
        private BaseStackLayout ActionButtonArea;
        /// <summary>
        /// This is the MediaElement of Xamarin.CommunityToolkit, imported above. The iOS pages use
        /// CustomMediaElement instead.
        /// </summary>
        private MediaElement BackgroundPlayer;
        private DetailText CallDetailDateTime;
        private DetailText CallDetailDuration;
        private DetailText CallDetailMessageThreadSubject;
        private TPPageTitle CallDetailTitle;
        private DetailText CallDetailTranscriptDuration;
        private DetailText CallFailedText;
        private BaseStackLayout DisconnectedView;
        /// <summary>
        /// Xaml here resolves through the enclosing namespace JaltaRix.Rebrand, because a using
        /// directive imports types and not nested namespaces.
        /// </summary>
        private Xaml.Components.ErrorView ErrorView;
        private BaseStackLayout FeatureView;
        private Xaml.Components.LoadingView LoadingView;
        private StackLayout MessageThreadView;
        private AbsoluteLayout PageBody;
        private Xaml.Components.NavigationFooter PageFooter;
        private Xaml.Components.NavigationHeader PageHeader;
        private BCLabel ProcessingErrorLabel;
        private StackLayout ProcessingErrorLayout;
        private BCLabel ProcessingLabel;
        private StackLayout ProcessingLayout;
        private CollectionView TranscriptCollectionView;
        private Xaml.Components.SearchBar TranscriptSearchBar;
        /// <summary>
        /// Given its full name because JaltaRix.Rebrand.Xaml.TemplateSelectors is not imported.
        /// </summary>
        private JaltaRix.Rebrand.Xaml.TemplateSelectors.TranscriptTemplateSelector TranscriptSegmentTemplateSelector;
        private BaseStackLayout TranscriptView;
        private DetailText UpgradeText;
        private BaseStackLayout UpgradeView;
        private PrimaryButton btnPlay;
        private PrimaryButton btnUpgradePlan;
    }
}
