/*
 * Names the start-call page's parts. The call-setup area has the type icon, two description lines,
 * the minutes layouts, the recorded-call reminder, help text, two disabled warnings, the settings
 * shortcut and the start button. The waiting-room area has three ellipses and its labels. The
 * shared disconnected, error and loading views and the footer complete the page, and all fields
 * are null until the page's build step assigns them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using JaltaRix.Resx;

namespace JaltaRix.Rebrand.Pages
{
    /// <summary>
    /// The named elements that InitializeComponent builds in code.
    /// </summary>
    public partial class StartCallPage
    {
        private PageStackLayout PageLayout;
        private NavigationHeader PageHeader;
        private BodyAbsoluteLayout PageBody;
        private BaseStackLayout FeatureView;
        private BaseStackLayout MainLayout;
        private BaseStackLayout CreateCallLayout;
        private SVGIcon CallTypeIcon;
        private BCLabel DescriptionLineOne;
        private BCLabel DescriptionLineTwo;
        private ListStackLayout AvailableMinutesLayout;
        private ListStackLayout NoMinutesLayout;
        private ListStackLayout AddMinutesLayout;
        private Frame RecordedReminderLayout;
        private BCLabel HelpLabel;
        private WarningFrame CoparentDisabledWarning;
        private WarningFrame UserDisabledWarning;
        private ListStackLayout CallingSettingsShortcutLayout;
        private PrimaryButton StartCallButton;
        /// <summary>
        /// The fields from here down to WaitingRoomNumberLabel belong to the waiting-room part of
        /// the page.
        /// </summary>
        private BaseStackLayout WaitingRoomLayout;
        /// <summary>
        /// Written out in full because only Xamarin.Forms is imported, not its Shapes namespace.
        /// </summary>
        private Xamarin.Forms.Shapes.Ellipse CircleOne;
        private Xamarin.Forms.Shapes.Ellipse CircleTwo;
        private Xamarin.Forms.Shapes.Ellipse CircleThree;
        private BCLabel WaitingRoomDescriptionLineOne;
        private BCLabel WaitingRoomNumberLabel;
        private DisconnectedView DisconnectedView;
        private ErrorView ErrorView;
        private LoadingView LoadingView;
        private NavigationFooter PageFooter;
    }
}
