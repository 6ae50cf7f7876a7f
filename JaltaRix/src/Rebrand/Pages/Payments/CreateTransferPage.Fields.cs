/*
 * Keeps the transfer page's parts reachable from code: the amount entry, the request fields, the
 * deposit source, the send-date and fee controls, the amount and total labels, the review button
 * and the shared state views. Every field is null until the page's build step assigns it.
 */
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Payments
{
    /// <summary>
    /// The named elements that InitializeComponent builds in code.
    /// </summary>
    public partial class CreateTransferPage
    {
        private PageStackLayout PageLayout;
        private NavigationHeader PageHeader;
        private BodyAbsoluteLayout PageBody;
        private BaseStackLayout FeatureView;
        private BaseStackLayout MainLayout;
        private ListStackLayout TitleLayout;
        private FormMoneyEntry AmountEntry;
        private ListStackLayout FullfillingRequestFields;
        private UserAvatarNew RequesterInitials;
        private PaymentMessage RequesterMessage;
        private FormEditorCounter PaymentRequestDetailsField;
        private FormDropdown DepositSourcePicker;
        /// <summary>
        /// Despite its name this is a gesture recognizer, not a layout. It reacts through its
        /// Tapped event to taps on the view it is attached to.
        /// </summary>
        private TapGestureRecognizer SendDateLayout;
        private SVGIcon InfoIcon;
        private BCLabelBold PaymentSpeedBlurbLabel;
        private BCLabelBold ExpressPaymentSpeedBlurbLabel;
        private SwitchMenuItem RecurringToggle;
        private BCLabel AmountLabel;
        /// <summary>
        /// Also a TapGestureRecognizer, not a popup. It only reacts to taps on whatever view it is
        /// attached to.
        /// </summary>
        private TapGestureRecognizer ServiceFeePopup;
        private BCLabel ServiceFeeLabel;
        private BCLabel TotalAmountLabel;
        private PrimaryButton ReviewPaymentButton;
        private DisconnectedView DisconnectedView;
        private ErrorView ErrorView;
        private LoadingView LoadingView;
        private NavigationFooter PageFooter;
    }
}
