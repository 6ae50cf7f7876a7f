/*
 * Builds the bank accounts page's whole view tree in code, so the constructor must call
 * InitializeComponent before any field is used. A header, a body and a footer are stacked. The
 * body overlays a feature view with disconnected, error and loading views. Inside it, one status
 * block per verification state starts hidden, and handlers of this class are wired to the
 * controls. Only the loading view and the feature view start visible.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using JaltaRix.Rebrand.Xaml.TemplateSelectors.Payments;
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts
{
    public partial class BankAccountsPage : BasePage<BankAccountsPageViewModel>
    {
        #region Fields

        /// <summary>
        /// These stay null until InitializeComponent assigns them.
        /// </summary>
        private PageStackLayout PageLayout;
        private NavigationHeader PageHeader;
        private BodyAbsoluteLayout PageBody;
        private BaseStackLayout FeatureView;
        private BaseStackLayout MainLayout;
        private BaseStackLayout BankingLayout;
        private BCLabel AccountAlertLabel;
        private BaseStackLayout SendNotificationLayout;
        private BCLabel ActionText;
        private BaseStackLayout PendingLayout;
        private BaseStackLayout PendingFinalApprovalLayout;
        private BaseStackLayout SuccessfulVerificationLayout;
        private BaseStackLayout WaitingOnCoParentLayout;
        private BaseStackLayout VerificationFailedLayout;
        private StatusFrame VerificationFailedStatusFrame;
        private BaseStackLayout NoBankAccountsAddedLayout;
        private BaseStackLayout BankAccountsListLayout;
        private Frame DwollaBalancePill;
        private BCLabel DwollaBalanceAmountLabel;
        private ListView FundingSourcesListView;
        private BaseStackLayout TransferMoneyLayout;
        private PrimaryButton RequestButton;
        private PrimaryButton PayButton;
        private DisconnectedView DisconnectedView;
        private ErrorView ErrorView;
        private LoadingView LoadingView;
        private NavigationFooter PageFooter;

        #endregion Fields

        #region Constructors

        public BankAccountsPage()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Layout

        /// <summary>
        /// The template selector goes into page Resources and is also set directly as the list's
        /// ItemTemplate.
        /// </summary>
        private void InitializeComponent()
        {
            var moneyTransferTemplateSelector = new BankAccountTemplateSelector();

            NavigationPage.SetHasNavigationBar(this, false);
            Resources.Add("MoneyTransferTemplateSelector", moneyTransferTemplateSelector);

            PageLayout = new PageStackLayout();

            PageHeader = new NavigationHeader();
            PageHeader.SetValue(NavigationHeader.TitleProperty, "Manage banks");
            PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, true);
            PageHeader.BackButtonEvent += PageHeader_BackButtonEvent;
            PageHeader.SetValue(NavigationHeader.InfoIconIsVisibleProperty, false);
            PageLayout.Children.Add(PageHeader);

            PageBody = new BodyAbsoluteLayout
            {
                BackgroundColor = Color.White
            };

            FeatureView = new BaseStackLayout
            {
                IsVisible = true
            };
            AbsoluteLayout.SetLayoutBounds(FeatureView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(FeatureView, AbsoluteLayoutFlags.All);

            MainLayout = new BaseStackLayout
            {
                Padding = new Thickness(16, 0, 16, 16),
                IsVisible = true
            };

            BankingLayout = new BaseStackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0)
            };

            // Co-parent notification alert
            AccountAlertLabel = new BCLabel
            {
                Text = "To begin using Accountable Payments, your co-parent will need to set up their bank account. Send them a notification by clicking the 'Send notification' button.",
                FontSize = 16,
                IsVisible = false,
                Padding = new Thickness(0, 32, 0, 0),
                TextColor = GetStaticResource<Color>("NeutralsCharcoal")
            };
            BankingLayout.Children.Add(AccountAlertLabel);

            SendNotificationLayout = new BaseStackLayout
            {
                Spacing = 9,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 16, 0, 3),
                Orientation = StackOrientation.Horizontal,
                IsVisible = false
            };

            ActionText = new BCLabel
            {
                TextColor = GetStaticResource<Color>("PrimaryPurple"),
                FontSize = 16,
                Text = "Send notification",
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0)
            };
            var sendNotificationTapGesture = new TapGestureRecognizer();
            sendNotificationTapGesture.Tapped += SendNotification_Tapped;
            ActionText.GestureRecognizers.Add(sendNotificationTapGesture);
            SendNotificationLayout.Children.Add(ActionText);

            var sendNotificationArrow = new SVGIconButton
            {
                WidthRequest = 21,
                MinimumWidthRequest = 21,
                HeightRequest = 13,
                MinimumHeightRequest = 13,
                Rotation = 180,
                VerticalOptions = LayoutOptions.Center
            };
            sendNotificationArrow.SetValue(SVGIcon.ResourceIdProperty, "arrow-left-purple.svg");
            sendNotificationArrow.SVGIconClickedEvent += SendNotification_Tapped;
            SendNotificationLayout.Children.Add(sendNotificationArrow);
            BankingLayout.Children.Add(SendNotificationLayout);

            // Verification pending
            PendingLayout = new BaseStackLayout
            {
                IsVisible = false
            };
            var pendingTitleLabel = new BCLabel
            {
                Text = AppResources.PaymentsVerificationPending,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                FontSize = 22,
                Padding = new Thickness(0, 32, 0, 0)
            };
            PendingLayout.Children.Add(pendingTitleLabel);
            var pendingStatusFrame = new StatusFrame();
            pendingStatusFrame.SetValue(StatusFrame.StatusTextProperty, AppResources.PaymentsWaitingOnVerification);
            pendingStatusFrame.Padding = new Thickness(0, 16, 0, 0);
            PendingLayout.Children.Add(pendingStatusFrame);
            BankingLayout.Children.Add(PendingLayout);

            // Pending final approval
            PendingFinalApprovalLayout = new BaseStackLayout
            {
                IsVisible = false
            };
            var pendingFinalApprovalTitleLabel = new BCLabel
            {
                Text = AppResources.PaymentsPendingFinalApproval,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                FontSize = 22,
                Padding = new Thickness(0, 32, 0, 0)
            };
            PendingFinalApprovalLayout.Children.Add(pendingFinalApprovalTitleLabel);
            var pendingFinalApprovalStatusFrame = new StatusFrame();
            pendingFinalApprovalStatusFrame.SetValue(StatusFrame.StatusTextProperty, AppResources.PaymentsExtraSecurityLabel);
            pendingFinalApprovalStatusFrame.Padding = new Thickness(0, 16, 0, 0);
            PendingFinalApprovalLayout.Children.Add(pendingFinalApprovalStatusFrame);
            BankingLayout.Children.Add(PendingFinalApprovalLayout);

            // Verification successful
            SuccessfulVerificationLayout = new BaseStackLayout
            {
                IsVisible = false
            };
            var successfulVerificationTitleLabel = new BCLabel
            {
                Text = AppResources.PaymentsVerificationSuccessful,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                FontSize = 22,
                Padding = new Thickness(0, 32, 0, 0)
            };
            SuccessfulVerificationLayout.Children.Add(successfulVerificationTitleLabel);
            var successfulVerificationStatusFrame = new StatusFrame();
            successfulVerificationStatusFrame.SetValue(StatusFrame.StatusTextProperty, AppResources.PaymentsVerificationSuccessfulAddBankAccount);
            successfulVerificationStatusFrame.Padding = new Thickness(0, 16, 0, 0);
            SuccessfulVerificationLayout.Children.Add(successfulVerificationStatusFrame);
            BankingLayout.Children.Add(SuccessfulVerificationLayout);

            // Waiting on co-parent
            WaitingOnCoParentLayout = new BaseStackLayout
            {
                IsVisible = false
            };
            var waitingOnCoParentTitleLabel = new BCLabel
            {
                Text = AppResources.PaymentsWaitingOnCoParent,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                FontSize = 22,
                Padding = new Thickness(0, 32, 0, 0)
            };
            WaitingOnCoParentLayout.Children.Add(waitingOnCoParentTitleLabel);
            var waitingOnCoParentStatusFrame = new StatusFrame();
            waitingOnCoParentStatusFrame.SetValue(StatusFrame.StatusTextProperty, AppResources.PaymentsWaitingOnCoParentNotification);
            waitingOnCoParentStatusFrame.Padding = new Thickness(0, 16, 0, 0);
            waitingOnCoParentStatusFrame.SetValue(StatusFrame.ActionButtonVisibleProperty, true);
            waitingOnCoParentStatusFrame.SetValue(StatusFrame.ActionButtonTextProperty, AppResources.PaymentsSendNotification);
            waitingOnCoParentStatusFrame.ActionButtonTapped += SendNotification;
            WaitingOnCoParentLayout.Children.Add(waitingOnCoParentStatusFrame);
            BankingLayout.Children.Add(WaitingOnCoParentLayout);

            // Verification failed
            VerificationFailedLayout = new BaseStackLayout
            {
                IsVisible = false
            };
            var verificationFailedTitleLabel = new BCLabel
            {
                Text = AppResources.PaymentsVerificationFailed,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                FontSize = 22,
                Padding = new Thickness(0, 32, 0, 0)
            };
            VerificationFailedLayout.Children.Add(verificationFailedTitleLabel);
            VerificationFailedStatusFrame = new StatusFrame();
            VerificationFailedStatusFrame.SetValue(StatusFrame.StatusTextProperty, AppResources.PaymentsApprovalFailedPartOne);
            VerificationFailedStatusFrame.SetValue(StatusFrame.DecoratedTextProperty, AppResources.PaymentsApprovalFailedPartTwo);
            VerificationFailedStatusFrame.SetValue(StatusFrame.SecondaryTextProperty, ".");
            VerificationFailedStatusFrame.Padding = new Thickness(0, 16, 0, 0);
            VerificationFailedLayout.Children.Add(VerificationFailedStatusFrame);
            BankingLayout.Children.Add(VerificationFailedLayout);

            // No bank accounts added
            NoBankAccountsAddedLayout = new BaseStackLayout
            {
                IsVisible = false
            };
            var noBankAccountsLabel = new BCLabelBold
            {
                Text = AppResources.PaymentsNoBankAccountAdded,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 32, 0, 0)
            };
            NoBankAccountsAddedLayout.Children.Add(noBankAccountsLabel);
            var addFirstBankAccountButton = new MemoButton();
            addFirstBankAccountButton.SetValue(MemoButton.ButtonTextProperty, AppResources.PaymentsAddBankAccount);
            addFirstBankAccountButton.SetValue(MemoButton.ButtonMemoTextProperty, AppResources.PaymentsOnlyAvailableForUSBankAccounts);
            addFirstBankAccountButton.ButtonClicked += AddBankAccount;
            addFirstBankAccountButton.IconClicked += BankVerificationPopup;
            NoBankAccountsAddedLayout.Children.Add(addFirstBankAccountButton);
            BankingLayout.Children.Add(NoBankAccountsAddedLayout);

            // Bank accounts list
            BankAccountsListLayout = new BaseStackLayout();

            DwollaBalancePill = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 32, 0, 0),
                CornerRadius = 16,
                HeightRequest = 31,
                MinimumHeightRequest = 31,
                WidthRequest = 196,
                MinimumWidthRequest = 196,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = GetStaticResource<Color>("NeutralsPaleLilac")
            };

            var balanceLayout = new BaseStackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            var balanceCaptionLabel = new BCLabelBold
            {
                Text = "Dwolla balance:",
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                Padding = new Thickness(10, 0, 0, 0)
            };
            balanceLayout.Children.Add(balanceCaptionLabel);

            DwollaBalanceAmountLabel = new BCLabel
            {
                FontSize = 12,
                TextColor = GetStaticResource<Color>("NeutralsCharcoal"),
                Text = "$0.00",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };
            balanceLayout.Children.Add(DwollaBalanceAmountLabel);

            var balanceInfoIcon = new SVGIconButton
            {
                HeightRequest = 12,
                WidthRequest = 12,
                MinimumHeightRequest = 12,
                MinimumWidthRequest = 12,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            balanceInfoIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-features-help-center-purple-small.svg");
            balanceInfoIcon.SVGIconClickedEvent += DwollaIconInfo_TappedAsync;
            balanceInfoIcon.BrushColor = GetStaticResource<Color>("NeutralsGray");
            balanceLayout.Children.Add(balanceInfoIcon);

            DwollaBalancePill.Content = balanceLayout;
            BankAccountsListLayout.Children.Add(DwollaBalancePill);

            var fundingSourcesLayout = new BaseStackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 32, 0, 0)
            };

            FundingSourcesListView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                ItemTemplate = moneyTransferTemplateSelector
            };

            var addBankAccountButton = new MemoButton();
            addBankAccountButton.SetValue(MemoButton.ButtonTextProperty, AppResources.PaymentsAddBankAccount);
            addBankAccountButton.SetValue(MemoButton.ButtonMemoTextProperty, AppResources.PaymentsOnlyAvailableForUSBankAccounts);
            addBankAccountButton.Margin = new Thickness(0, 16, 0, 0);
            addBankAccountButton.ButtonClicked += AddBankAccount;
            addBankAccountButton.VerticalOptions = LayoutOptions.EndAndExpand;
            addBankAccountButton.IconClicked += BankVerificationPopup;
            FundingSourcesListView.Footer = addBankAccountButton;

            fundingSourcesLayout.Children.Add(FundingSourcesListView);
            BankAccountsListLayout.Children.Add(fundingSourcesLayout);
            BankingLayout.Children.Add(BankAccountsListLayout);

            // Transfer money actions
            TransferMoneyLayout = new BaseStackLayout
            {
                IsVisible = false
            };
            var transferSeparator = new ListViewSeparator
            {
                Margin = new Thickness(-16, 0, -16, 0)
            };
            TransferMoneyLayout.Children.Add(transferSeparator);

            var transferButtonsLayout = new BaseStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 8,
                Margin = new Thickness(0, 16, 0, 0)
            };

            RequestButton = new PrimaryButton
            {
                Text = "Request",
                HeightRequest = 40,
                WidthRequest = 172,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(20, 10)
            };
            RequestButton.Clicked += RequestButton_Clicked;
            transferButtonsLayout.Children.Add(RequestButton);

            PayButton = new PrimaryButton
            {
                Text = "Pay",
                HeightRequest = 40,
                WidthRequest = 172,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(20, 10)
            };
            PayButton.Clicked += PayButton_Clicked;
            transferButtonsLayout.Children.Add(PayButton);

            TransferMoneyLayout.Children.Add(transferButtonsLayout);
            BankingLayout.Children.Add(TransferMoneyLayout);

            MainLayout.Children.Add(BankingLayout);
            FeatureView.Children.Add(MainLayout);
            PageBody.Children.Add(FeatureView);

            DisconnectedView = new DisconnectedView();
            DisconnectedView.SetValue(DisconnectedView.ShowRefreshButtonProperty, false);
            DisconnectedView.IsVisible = false;
            PageBody.Children.Add(DisconnectedView);

            ErrorView = new ErrorView
            {
                IsVisible = false
            };
            PageBody.Children.Add(ErrorView);

            LoadingView = new LoadingView
            {
                IsVisible = true
            };
            PageBody.Children.Add(LoadingView);

            PageLayout.Children.Add(PageBody);

            PageFooter = new NavigationFooter
            {
                SelectedTab = NavigationFooterTabEnum.Payments
            };
            PageLayout.Children.Add(PageFooter);

            Content = PageLayout;
        }

        /// <summary>
        /// Page resources are checked before application resources. A missing key returns
        /// default(T), and a value of another type makes the cast throw.
        /// </summary>
        private T GetStaticResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out var value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                return (T)value;
            }

            return default(T);
        }

        #endregion Layout
    }
}
