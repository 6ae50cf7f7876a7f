/*
 * Declares the named elements of the video call details page: header, title and detail texts,
 * upgrade view, transcript search and list, processing and error views, play button, and footer.
 * It shares most names with the rebranded phone call details pages. IconHeader and
 * TranscriptInformationLayout appear only here. The fields are null until InitializeComponent
 * assigns them.
 */
namespace JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling
{
    /// <summary>
    /// The named elements that InitializeComponent (VideoCallDetailsPage.InitializeComponent.xaml.cs) builds in code.
    /// </summary>
    public partial class VideoCallDetailsPage
    {
        /// <summary>
        /// These names carry no global:: prefix, so lookup of JaltaRix begins in the enclosing
        /// namespaces before it reaches the root.
        /// </summary>
        private JaltaRix.Rebrand.Xaml.TemplateSelectors.TranscriptTemplateSelector TranscriptSegmentTemplateSelector;
        private JaltaRix.Rebrand.Xaml.Components.NavigationHeader PageHeader;
        private Xamarin.Forms.AbsoluteLayout PageBody;
        private JaltaRix.Rebrand.Xaml.BaseStackLayout FeatureView;
        /// <summary>
        /// Only this page declares an icon element in its header area.
        /// </summary>
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon IconHeader;
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.TPPageTitle CallDetailTitle;
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallFailedText;
        private Xamarin.Forms.StackLayout MessageThreadView;
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailMessageThreadSubject;
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailDateTime;
        private JaltaRix.Rebrand.Xaml.BaseStackLayout UpgradeView;
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailDuration;
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText UpgradeText;
        private JaltaRix.Rebrand.Xaml.PrimaryButton btnUpgradePlan;
        private JaltaRix.Rebrand.Xaml.BaseStackLayout TranscriptView;
        /// <summary>
        /// Only this page declares a layout around the transcript information. The phone call
        /// details pages place the transcript duration without it.
        /// </summary>
        private Xamarin.Forms.StackLayout TranscriptInformationLayout;
        private JaltaRix.Rebrand.Xaml.Controls.Simples.Labels.DetailText CallDetailTranscriptDuration;
        private JaltaRix.Rebrand.Xaml.Components.SearchBar TranscriptSearchBar;
        private Xamarin.Forms.CollectionView TranscriptCollectionView;
        private Xamarin.Forms.StackLayout ProcessingLayout;
        private JaltaRix.Rebrand.Xaml.BCLabel ProcessingLabel;
        private Xamarin.Forms.StackLayout ProcessingErrorLayout;
        private JaltaRix.Rebrand.Xaml.BCLabel ProcessingErrorLabel;
        private JaltaRix.Rebrand.Xaml.BaseStackLayout ActionButtonArea;
        private JaltaRix.Rebrand.Xaml.PrimaryButton btnPlay;
        private JaltaRix.Rebrand.Xaml.Components.ErrorView ErrorView;
        private JaltaRix.Rebrand.Xaml.BaseStackLayout DisconnectedView;
        private JaltaRix.Rebrand.Xaml.Components.LoadingView LoadingView;
        /// <summary>
        /// The footer is declared last here. The order of the fields has no effect;
        /// InitializeComponent assigns each one by name.
        /// </summary>
        private JaltaRix.Rebrand.Xaml.Components.NavigationFooter PageFooter;
    }
}
