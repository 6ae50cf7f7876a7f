/*
 * Declares the named elements of the rebranded iOS call details page, with the same names as the
 * Android page, so code written against those names reads alike on both. Every type is written
 * with a global:: full name, and the file needs no using directives. The fields are null until
 * InitializeComponent assigns them. Renaming one means changing it where InitializeComponent
 * assigns it.
 */
namespace JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling
{
    /// <summary>
    /// The named elements that InitializeComponent (IOSCallDetailsPage.Layout.xaml.cs) builds in code.
    /// </summary>
    public partial class IOSCallDetailsPage
    {
        /// <summary>
        /// global:: starts the name lookup at the root namespace, so a nested namespace or type
        /// called JaltaRix or Xamarin cannot capture these names.
        /// </summary>
        private global::JaltaRix.Rebrand.Xaml.BaseStackLayout ActionButtonArea;
        /// <summary>
        /// The player is a CustomMediaElement here, where the Android page declares a toolkit
        /// MediaElement. The page's code must use members that this type offers.
        /// </summary>
        private global::JaltaRix.XamarinCore.Controls.Custom.CustomMediaElement BackgroundPlayer;
        private global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailDateTime;
        private global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailDuration;
        private global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailMessageThreadSubject;
        private global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.TPPageTitle CallDetailTitle;
        private global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailTranscriptDuration;
        private global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallFailedText;
        private global::JaltaRix.Rebrand.Xaml.BaseStackLayout DisconnectedView;
        private global::JaltaRix.Rebrand.Xaml.Components.ErrorView ErrorView;
        private global::JaltaRix.Rebrand.Xaml.BaseStackLayout FeatureView;
        private global::JaltaRix.Rebrand.Xaml.Components.LoadingView LoadingView;
        private global::Xamarin.Forms.StackLayout MessageThreadView;
        private global::Xamarin.Forms.AbsoluteLayout PageBody;
        private global::JaltaRix.Rebrand.Xaml.Components.NavigationFooter PageFooter;
        private global::JaltaRix.Rebrand.Xaml.Components.NavigationHeader PageHeader;
        private global::JaltaRix.Rebrand.Xaml.BCLabel ProcessingErrorLabel;
        private global::Xamarin.Forms.StackLayout ProcessingErrorLayout;
        private global::JaltaRix.Rebrand.Xaml.BCLabel ProcessingLabel;
        private global::Xamarin.Forms.StackLayout ProcessingLayout;
        private global::Xamarin.Forms.CollectionView TranscriptCollectionView;
        private global::JaltaRix.Rebrand.Xaml.Components.SearchBar TranscriptSearchBar;
        /// <summary>
        /// The transcript selector of the Rebrand TemplateSelectors namespace, the same type the
        /// Android and video call details pages declare.
        /// </summary>
        private global::JaltaRix.Rebrand.Xaml.TemplateSelectors.TranscriptTemplateSelector TranscriptSegmentTemplateSelector;
        private global::JaltaRix.Rebrand.Xaml.BaseStackLayout TranscriptView;
        private global::JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText UpgradeText;
        private global::JaltaRix.Rebrand.Xaml.BaseStackLayout UpgradeView;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton btnPlay;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton btnUpgradePlan;
    }
}
