/*
 * Declares one private field for each named element of the older iOS call details page: the
 * player, call information, recording controls, transcript search and list, and action button. The
 * fields stay null until InitializeComponent assigns them. The page's other partial parts reach
 * the elements only through these names.
 */
using JaltaRix.TPControls;
using JaltaRix.XamarinCore.Controls.Custom;
using Xamarin.Forms;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
    /// <summary>
    /// The named elements that InitializeComponent (iOSPhoneCallDetailsPage.Layout.xaml.cs) builds in code.
    /// </summary>
    public partial class iOSPhoneCallDetailsPage
    {
        /// <summary>
        /// Its type comes from one of the imported namespaces, not from the Rebrand
        /// TemplateSelectors namespace used by the newer call pages.
        /// </summary>
        private TranscriptTemplateSelector TranscriptSegmentTemplateSelector;
        private CustomMediaElement BackgroundPlayer;
        private StackLayout LoadingIndicator;
        private StackLayout CallDetailsView;
        private StackLayout CallDirectionLayout;
        private Image CallDirectionIcon;
        private Label DisplayName;
        private StackLayout CallThreadLayout;
        private Label ThreadSubjectLabel;
        private StackLayout CallInformationLayout;
        private Label CallDateLabel;
        private Label CallTimeLabel;
        private Label CallDirectionLabel;
        private StackLayout RecordingInformationLayout;
        private Label RecordingLengthLabel;
        private Image RestartRecordingButton;
        /// <summary>
        /// Written with its full name because FFImageLoading.Forms is not imported here.
        /// </summary>
        private FFImageLoading.Forms.CachedImage PlayStatusImage;
        private Image RecordingButton;
        private StackLayout TranscriptErrorView;
        private Label TranscriptErrorTitle;
        private Label TranscriptErrorSubtitle;
        private StackLayout TranscriptSearchBar;
        private TPEntry SearchEntry;
        private Image ClearSearch;
        private CollectionView TranscriptCollectionView;
        private StackLayout TranscriptLoadingIndicator;
        private StackLayout ActionButtonArea;
        private Frame ConversationActionButton;
        private Image ConversationActionIcon;
        private Label ConversationActionLabel;
    }
}
