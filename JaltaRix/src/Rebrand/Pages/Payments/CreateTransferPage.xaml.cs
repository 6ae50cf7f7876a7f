/*
 * Runs the send-payment screen: it builds its controls in code, loads funding sources and past
 * transfers through the MoneyTransferManager held on the view model, then fills the recipient and
 * payment-method fields once the page state is Loaded. The amount, note and picked funding source
 * are checked on each change, and the result goes to the view model's CanSendPayment, which
 * enables the review button. A fee quote is fetched when the amount loses focus, and the review
 * button needs a passing check and a fee quote before it opens ConfirmTransferPopup with the same
 * view model. InitPage runs from OnAppearing, so loading and UI setup repeat each time the page
 * appears.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateTransferPage : BaseSubPage<CreateTransferPageViewModel>
    {
        /// <summary>
        /// Sets no MoneyTransferManager and attaches no header or footer navigation, unlike the
        /// overload below.
        /// </summary>
        public CreateTransferPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Field initializers run before any constructor body, so both constructors see the service
        /// already resolved.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

        /// <summary>
        /// The manager must be on the view model before loading starts, because
        /// GetViewModelDataFromApi_Async and SetupDefaultPayment read it from there.
        /// </summary>
        public CreateTransferPage(MoneyTransferManager moneyTransferManager) : base(true, true)
        {
            InitializeComponent();
            ViewModel.MoneyTransferManager = moneyTransferManager;

            AttachNavigation(PageHeader, PageFooter);
        }

        /// <summary>
        /// Pays a request: its amount is taken as it is and no note is needed.
        /// </summary>
        public CreateTransferPage(MoneyTransferManager moneyTransferManager, PaymentDetailsPageViewModel request) : this(moneyTransferManager)
        {
            ViewModel.Request = request;
            ViewModel.FulfillingRequest = true;
            ViewModel.Amount = request.Amount;
            // Formats for the current culture with two decimals, so an amount of 25 shows as
            // "$25.00" under en-US.
            ViewModel.AmountString = request.Amount.ToString("C2", CultureInfo.CurrentCulture);
        }

        protected override void InitViewModel()
        {
            ViewModel = new CreateTransferPageViewModel();
            // The same instance becomes the binding context, so bindings such as "Initials" and
            // "Amount.Value" resolve against it.
            BindingContext = ViewModel;
        }

        protected override void InitPage()
        {
            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        /// <summary>
        /// The manager passed in holds the customer; its funding sources are fetched again so the
        /// valid and default ones are known, and its transfers so the most recent source is.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                // The && stops early: if funding sources fail to load, transfers are not fetched
                // and false is returned.
                return await ViewModel.MoneyTransferManager.GetFundingSourcesAsync() && await ViewModel.MoneyTransferManager.GetMoneyTransfers();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override void SetOrUpdatePage_UI(bool isUpdate = false)
        {
            try
            {
                // In any other state the fields are left as they were.
                if (PageState == PageState.Loaded)
                {
                    ViewModel.RecipientFullName = UserData.CoparentName;
                    ViewModel.Initials = UserData.CoparentInitials;

                    if (ViewModel.FulfillingRequest)
                    {
                        RequesterInitials.Initials = UserData.CoparentInitials;
                        RequesterMessage.Text = ViewModel.Request.MessageText;
                        // Posted and not awaited, so the fee for the request's amount arrives
                        // after the rest of this method has run.
                        Device.BeginInvokeOnMainThread(async () => await UpdateFee());
                    }

                    // Validation runs after the picker is set up, so its result takes the picker's
                    // state into account.
                    SetupDefaultPayment();
                    UpdateFormValidationState();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Offers the valid funding sources (not those waiting on MFA) and picks the most recently
        /// used one, else the default one unless that lookup failed; otherwise the user picks one.
        /// </summary>
        private void SetupDefaultPayment()
        {
            GetMoneyTransferFundingSourceResponse fundingSource = null;

            // Returns whether a most recent source was found, and fills MostRecentFundingSource
            // when it returns true.
            if (ViewModel.MoneyTransferManager.GetMostRecentFundingSource())
            {
                fundingSource = ViewModel.MoneyTransferManager.MostRecentFundingSource;
            }
            else if (!ViewModel.MoneyTransferManager.DefaultFundingSourceError)
            {
                fundingSource = ViewModel.MoneyTransferManager.DefaultFundingSource;
            }

            DepositSourcePicker.ObjectItemSourceDisplayBinding = new Binding("Name");
            // If ValidFundingSources is null, the picker gets a null item source.
            DepositSourcePicker.PickerObjectItemSource = ViewModel.MoneyTransferManager.ValidFundingSources?.Where(x => x.Status != MoneyTransferFundingSourceStatus.Mfa).ToList();

            // Preselects only while nothing is chosen, so a user's choice survives the repeat of
            // this method on a later appearance.
            if (fundingSource != null && ViewModel.SelectedFundingSource == null)
            {
                DepositSourcePicker.SetSelectedItem(fundingSource);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // Page setup comes before the base handler; any exception is reported and the page
                // stays as it is.
                InitPage();
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #region Set Page State

        /// <summary>
        /// Each of the four state methods shows exactly one of the loading, error, disconnected and
        /// feature views.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        #endregion

        /// <summary>
        /// Builds the whole page in code; every control is created hidden except the loading view,
        /// so something else must switch views after loading.
        /// </summary>
        private void InitializeComponent()
        {
            Color charcoal = GetResourceColor("NeutralsCharcoal");
            Color gray = GetResourceColor("NeutralsGray");

            #region Header

            var pageLayout = new PageStackLayout { BackgroundColor = Color.Transparent };

            var pageHeader = new NavigationHeader();
            pageHeader.SetValue(NavigationHeader.TitleProperty, "Send payment");
            pageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, true);
            pageHeader.BackButtonEvent += PageHeader_BackButtonEvent;
            pageHeader.SetValue(NavigationHeader.InfoIconIsVisibleProperty, false);
            pageHeader.SetValue(NavigationHeader.ActionIconsVisibleProperty, false);
            pageLayout.Children.Add(pageHeader);

            #endregion

            var pageBody = new BodyAbsoluteLayout { BackgroundColor = Color.White };

            var featureView = new BaseStackLayout { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(featureView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(featureView, AbsoluteLayoutFlags.All);

            var scrollView = new BaseScrollView();

            var mainLayout = new BaseStackLayout
            {
                Padding = new Thickness(16, 32, 16, 0),
                IsVisible = true
            };

            #region Title

            var recipientAvatar = new UserAvatarNew();
            recipientAvatar.SetBinding(UserAvatarNew.InitialsProperty, new Binding("Initials"));
            recipientAvatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
            recipientAvatar.SetValue(UserAvatarNew.IsCurrentUserProperty, true);
            mainLayout.Children.Add(recipientAvatar);

            var titleLayout = new ListStackLayout();
            titleLayout.Children.Add(new BCLabelBold
            {
                Text = "Send payment to",
                HorizontalOptions = LayoutOptions.Center,
                TextColor = charcoal,
                FontSize = 20,
                Margin = new Thickness(0, 8, 0, 0)
            });

            var recipientNameLabel = new BCLabelBold
            {
                HorizontalOptions = LayoutOptions.Center,
                TextColor = charcoal,
                FontSize = 20
            };
            recipientNameLabel.SetBinding(Label.TextProperty, new Binding("RecipientFullName"));
            titleLayout.Children.Add(recipientNameLabel);
            mainLayout.Children.Add(titleLayout);

            #endregion

            #region Amount Entry

            var amountEntry = new FormMoneyEntry();
            amountEntry.SetValue(FormMoneyEntry.TitleProperty, "Amount (USD)");
            amountEntry.SetValue(FormMoneyEntry.TitleFontSizeProperty, 16);
            amountEntry.SetValue(FormMoneyEntry.MemoProperty, "You can send $10-$5000.");
            amountEntry.SetValue(FormMoneyEntry.MemoIsVisibleProperty, true);
            amountEntry.SetValue(FormMoneyEntry.EntryHeightProperty, 50);
            amountEntry.SetValue(FormMoneyEntry.SpacingProperty, 4);
            amountEntry.SetBinding(FormMoneyEntry.AmountProperty, new Binding("Amount.Value", BindingMode.TwoWay));
            amountEntry.SetBinding(FormMoneyEntry.AmountDisplayStringProperty, new Binding("AmountString", BindingMode.TwoWay));
            amountEntry.OnFocused += AmountEntry_OnFocused;
            amountEntry.OnUnfocused += AmountEntry_OnUnfocused;
            amountEntry.SetValue(FormMoneyEntry.HighlightOnFocusProperty, true);
            amountEntry.OnCompleted += AmountEntry_OnCompleted;
            amountEntry.SetValue(FormMoneyEntry.FieldIsRequiredProperty, true);
            mainLayout.Children.Add(amountEntry);

            #endregion

            #region Payment Request

            var fulfillingRequestFields = new ListStackLayout { Margin = new Thickness(0, 16, 0, 0) };
            fulfillingRequestFields.SetBinding(VisualElement.IsVisibleProperty, new Binding("FulfillingRequest"));

            fulfillingRequestFields.Children.Add(new BCLabelBold
            {
                Text = "What's this for?",
                TextColor = charcoal
            });

            var requesterLayout = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Margin = new Thickness(0, 4, 0, 0)
            };

            var requesterInitials = new UserAvatarNew { VerticalOptions = LayoutOptions.CenterAndExpand };
            requesterInitials.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Medium);
            requesterInitials.SetValue(UserAvatarNew.IsCurrentUserProperty, false);
            requesterLayout.Children.Add(requesterInitials);

            var requesterMessage = new PaymentMessage
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            requesterMessage.SetValue(PaymentMessage.IsCurrentUserProperty, false);
            requesterLayout.Children.Add(requesterMessage);

            fulfillingRequestFields.Children.Add(requesterLayout);
            mainLayout.Children.Add(fulfillingRequestFields);

            #endregion

            #region Note Entry

            var paymentRequestDetailsField = new FormEditorCounter { Margin = new Thickness(0, 16, 0, 0) };
            paymentRequestDetailsField.SetValue(FormEditorCounter.EditorHeightProperty, 90);
            paymentRequestDetailsField.SetValue(FormEditorCounter.TitleProperty, "What’s this for?");
            paymentRequestDetailsField.SetValue(FormEditorCounter.TitleFontSizeProperty, 16);
            paymentRequestDetailsField.SetValue(FormEditorCounter.EditorFontSizeProperty, 16);
            paymentRequestDetailsField.SetValue(FormEditorCounter.MaxCharacterLengthProperty, 400);
            paymentRequestDetailsField.OnUnfocused += NoteEntry_Unfocused;
            paymentRequestDetailsField.SetValue(FormEditorCounter.FieldIsRequiredProperty, true);
            mainLayout.Children.Add(paymentRequestDetailsField);

            #endregion

            #region Payment Source

            var depositSourcePicker = new FormDropdown { Margin = new Thickness(0, 16, 0, 0) };
            depositSourcePicker.SetValue(FormDropdown.TitleProperty, "Payment method");
            depositSourcePicker.SetValue(FormDropdown.PickerHeightProperty, 50);
            depositSourcePicker.SetValue(FormDropdown.TitleFontSizeProperty, 16);
            depositSourcePicker.OnItemSelected += DepositSourcePicker_OnItemSelected;
            depositSourcePicker.SetValue(FormDropdown.FieldIsRequiredProperty, true);
            depositSourcePicker.OnFrameTapped += DepositSourcePicker_OnFrameTapped;
            depositSourcePicker.OnPickerUnfocused += DepositSourcePicker_Unfocused;
            mainLayout.Children.Add(depositSourcePicker);

            #endregion

            #region Send Date

            var sendDateRow = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 16, 0, 0),
                Spacing = 6
            };

            var sendDateTap = new TapGestureRecognizer();
            sendDateTap.Tapped += SendDateLayout_Tapped;
            sendDateRow.GestureRecognizers.Add(sendDateTap);

            sendDateRow.Children.Add(new BCLabelBold
            {
                Text = "Send date",
                TextColor = charcoal,
                FontSize = 16
            });

            var infoIcon = new SVGIcon
            {
                WidthRequest = 16,
                HeightRequest = 16,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 2, 0, 0)
            };
            infoIcon.SetValue(SVGIcon.ResourceIdProperty, "info-icon-gray.svg");
            sendDateRow.Children.Add(infoIcon);
            mainLayout.Children.Add(sendDateRow);

            var paymentSpeedBlurbLabel = new BCLabelBold
            {
                Text = "Payments take 5-7 business days to complete from the selected date.",
                TextColor = gray,
                FontSize = 14,
                IsVisible = false
            };
            mainLayout.Children.Add(paymentSpeedBlurbLabel);

            var expressPaymentSpeedBlurbLabel = new BCLabelBold
            {
                Text = "Express pay takes 1-3 business days to complete from the selected date.",
                TextColor = gray,
                FontSize = 14,
                IsVisible = false
            };
            mainLayout.Children.Add(expressPaymentSpeedBlurbLabel);

            var sendDatePicker = new FormDatePicker();
            sendDatePicker.SetValue(FormDatePicker.ShowTitleLabelProperty, false);
            sendDatePicker.SetValue(FormDatePicker.TitleFontSizeProperty, 16);
            sendDatePicker.SetValue(FormDatePicker.SpacingProperty, 4);
            sendDatePicker.SetValue(FormDatePicker.EntryHeightProperty, 50);
            sendDatePicker.SetBinding(FormDatePicker.DateProperty, new Binding("SendDateTime", BindingMode.TwoWay));
            sendDatePicker.OnDateSelected += FormDatePicker_OnDateSelected;
            mainLayout.Children.Add(sendDatePicker);

            #endregion

            #region Recurring

            mainLayout.Children.Add(new BCLabelBold
            {
                Text = "Recurring",
                FontSize = 16,
                Margin = new Thickness(0, 16, 0, 8),
                TextColor = charcoal
            });

            var recurringToggle = new SwitchMenuItem();
            recurringToggle.SetValue(SwitchMenuItem.ItemTitleProperty, "Make this a recurring monthly payment");
            recurringToggle.SetValue(SwitchMenuItem.ItemDescriptionProperty, "When enabled, payments will repeat every month. You can cancel future payments at any time before the next payment date. Pending payments cannot be canceled.");
            recurringToggle.SetBinding(SwitchMenuItem.SwitchIsToggledProperty, new Binding("IsRecurringPayment", BindingMode.TwoWay));
            recurringToggle.SetValue(SwitchMenuItem.BoxViewIsVisibleProperty, false);
            mainLayout.Children.Add(recurringToggle);

            #endregion

            #region Fee

            var summaryLayout = new ListStackLayout { Margin = new Thickness(0, 16, 0, 0) };
            summaryLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Fee.HasValue"));

            summaryLayout.Children.Add(new ListViewSeparator());

            summaryLayout.Children.Add(new BCLabelBold
            {
                Text = "Payment summary",
                TextColor = charcoal,
                FontSize = 16,
                Margin = new Thickness(0, 16, 0, 0)
            });

            var amountRow = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0)
            };
            amountRow.Children.Add(new BCLabel
            {
                Text = "Amount:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = charcoal,
                FontSize = 16
            });

            var amountLabel = new BCLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = charcoal,
                FontSize = 16
            };
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:C2}"));
            amountRow.Children.Add(amountLabel);
            summaryLayout.Children.Add(amountRow);

            var feeRow = new ListStackLayout { Orientation = StackOrientation.Horizontal };

            var feeTitleLayout = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 6
            };

            var serviceFeePopup = new TapGestureRecognizer();
            serviceFeePopup.Tapped += ServiceFeePopup_Tapped;
            feeTitleLayout.GestureRecognizers.Add(serviceFeePopup);

            feeTitleLayout.Children.Add(new BCLabel
            {
                Text = "Service fee:",
                HorizontalOptions = LayoutOptions.Start,
                TextColor = charcoal,
                FontSize = 16
            });

            var feeInfoIcon = new SVGIcon
            {
                WidthRequest = 16,
                HeightRequest = 16,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 2, 0, 0)
            };
            feeInfoIcon.SetValue(SVGIcon.ResourceIdProperty, "info-icon-gray.svg");
            feeTitleLayout.Children.Add(feeInfoIcon);
            feeRow.Children.Add(feeTitleLayout);

            var serviceFeeLabel = new BCLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = charcoal,
                FontSize = 16
            };
            serviceFeeLabel.SetBinding(Label.TextProperty, new Binding("Fee", stringFormat: "{0:C2}"));
            feeRow.Children.Add(serviceFeeLabel);
            summaryLayout.Children.Add(feeRow);

            summaryLayout.Children.Add(new ListViewSeparator { Margin = new Thickness(0, 16, 0, 0) });

            var totalRow = new ListStackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 12, 0, 0)
            };
            totalRow.Children.Add(new BCLabelBold
            {
                Text = "Total:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = charcoal,
                FontSize = 16
            });

            var totalAmountLabel = new BCLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = charcoal,
                FontSize = 24
            };
            totalAmountLabel.SetBinding(Label.TextProperty, new Binding("TotalAmount", stringFormat: "{0:C2}"));
            totalRow.Children.Add(totalAmountLabel);
            summaryLayout.Children.Add(totalRow);

            mainLayout.Children.Add(summaryLayout);

            #endregion

            #region Review

            var reviewPaymentButton = new PrimaryButton
            {
                Text = "Review payment",
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 16, 0, 0),
                Padding = new Thickness(20, 10, 20, 10)
            };
            reviewPaymentButton.SetBinding(PrimaryButton.IsEnabledProperty, new Binding("CanSendPayment"));
            reviewPaymentButton.Clicked += ReviewPaymentButton_Clicked;
            mainLayout.Children.Add(reviewPaymentButton);

            mainLayout.Children.Add(new BCLabel
            {
                Text = "You will not be charged until after you’ve reviewed and confirmed your payment details.",
                TextColor = gray,
                FontSize = 14,
                Margin = new Thickness(0, 16, 0, 16)
            });

            #endregion

            scrollView.Content = mainLayout;
            featureView.Children.Add(scrollView);
            pageBody.Children.Add(featureView);

            var disconnectedView = new DisconnectedView { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(disconnectedView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(disconnectedView, AbsoluteLayoutFlags.All);
            pageBody.Children.Add(disconnectedView);

            var errorView = new ErrorView { IsVisible = false };
            pageBody.Children.Add(errorView);

            var loadingView = new LoadingView { IsVisible = true };
            pageBody.Children.Add(loadingView);

            pageLayout.Children.Add(pageBody);

            var pageFooter = new NavigationFooter();
            pageFooter.SelectedTab = NavigationFooterTabEnum.Payments;
            pageLayout.Children.Add(pageFooter);

            PageLayout = pageLayout;
            PageHeader = pageHeader;
            PageBody = pageBody;
            FeatureView = featureView;
            MainLayout = mainLayout;
            TitleLayout = titleLayout;
            AmountEntry = amountEntry;
            FullfillingRequestFields = fulfillingRequestFields;
            RequesterInitials = requesterInitials;
            RequesterMessage = requesterMessage;
            PaymentRequestDetailsField = paymentRequestDetailsField;
            DepositSourcePicker = depositSourcePicker;
            SendDateLayout = sendDateTap;
            InfoIcon = infoIcon;
            PaymentSpeedBlurbLabel = paymentSpeedBlurbLabel;
            ExpressPaymentSpeedBlurbLabel = expressPaymentSpeedBlurbLabel;
            RecurringToggle = recurringToggle;
            AmountLabel = amountLabel;
            ServiceFeePopup = serviceFeePopup;
            ServiceFeeLabel = serviceFeeLabel;
            TotalAmountLabel = totalAmountLabel;
            ReviewPaymentButton = reviewPaymentButton;
            DisconnectedView = disconnectedView;
            ErrorView = errorView;
            LoadingView = loadingView;
            PageFooter = pageFooter;

            Content = pageLayout;
        }

        private static Color GetResourceColor(string key)
        {
            // The cast throws if the key is missing or the resource is not a Color.
            return (Color)Application.Current.Resources[key];
        }

        #region Amount Entry Layout

        public void AmountEntry_OnFocused()
        {
            // The footer is hidden while the amount is being typed.
            PageFooter.IsVisible = false;
        }

        /// <summary>
        /// The entry writes its amount on the main thread after each key, so it is read after that;
        /// the fee is fetched when focus leaves the amount (for a request's amount, once the page has loaded).
        /// </summary>
        public void AmountEntry_OnUnfocused()
        {
            PageFooter.IsVisible = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // The entry's amount is copied into the view model first, so that validation and
                // the fee quote use the new value.
                ViewModel.Amount = AmountEntry.Amount;
                // Validation runs before the fee is fetched, so the button reflects the new amount
                // at once, and it runs again once the quote returns.
                UpdateFormValidationState();
                await UpdateFee();
            });
        }

        public void AmountEntry_OnCompleted()
        {
            // Completing the entry updates the amount and validation but does not fetch a fee.
            Device.BeginInvokeOnMainThread(() =>
            {
                ViewModel.Amount = AmountEntry.Amount;
                UpdateFormValidationState();
            });
        }

        /// <summary>
        /// Does nothing for an amount outside $10-$5000, so the fee keeps its last value.
        /// </summary>
        private async Task UpdateFee()
        {
            try
            {
                if (!ViewModel.IsAmountValid)
                {
                    return;
                }

                var result = await _moneyTransferApiService.GetPaymentTotalAsync(ViewModel.Amount.Value);

                // When the quote fails, the previous fee stays and no message is shown.
                if (result.Success)
                {
                    ViewModel.SetPaymentTotal(result.Value);
                }

                // Runs whether or not the quote succeeded.
                UpdateFormValidationState();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so at most one alert shows; an
        /// amount outside $10-$5000 shows none, the review button just stays off.
        /// </summary>
        private bool IsFormValid(bool showErrorMessaging = false)
        {
            if (!ViewModel.IsAmountValid)
            {
                // Only an empty amount raises an alert; for example, 5 returns false without a
                // message.
                if (showErrorMessaging && ViewModel.Amount == null)
                {
                    ShowErrorAlert("Amount is empty", "Please enter an amount.");
                }

                return false;
            }

            // Requests being paid need no note.
            if (!ViewModel.FulfillingRequest && string.IsNullOrWhiteSpace(PaymentRequestDetailsField.Text))
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("Empty note", "Please enter a note.");
                }

                return false;
            }

            if (ViewModel.SelectedFundingSource == null)
            {
                if (showErrorMessaging)
                {
                    ShowErrorAlert("No selected funding source", "Please select a payment method.");
                }

                return false;
            }

            return true;
        }

        private void UpdateFormValidationState()
        {
            // Called without error messaging, so keeping the button state current never shows
            // alerts.
            ViewModel.CanSendPayment = IsFormValid();
        }

        #endregion
        #region Send Date

        private void SendDateLayout_Tapped(object sender, EventArgs e)
        {
        }

        private void FormDatePicker_OnDateSelected(DateChangedEventArgs args)
        {
        }
        #endregion

        private CreateTransferPageViewModel GetViewModel()
        {
            // Null while the binding context is unset or of another type.
            return BindingContext as CreateTransferPageViewModel;
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception exception)
            {
                // Errors while popping the page are reported, and the page stays open.
                RaygunHelper.SendInBackground(exception);
            }
        }

        #region Event Handlers

        private void NoteEntry_Unfocused()
        {
            // The footer is shown again when the note editor loses focus.
            PageFooter.IsVisible = true;
            UpdateFormValidationState();
        }

        /// <summary>
        /// Express Pay's shorter timing is shown only for a subscription tier of 2 or above.
        /// </summary>
        private void DepositSourcePicker_OnItemSelected()
        {
            ViewModel.SelectedFundingSource = DepositSourcePicker.PickerSelectedItem as ALRITRA.Core.DTOs.MoneyTransfer.Response.GetMoneyTransferFundingSourceResponse;

            // For example, a source with HasExpressPay on a tier 1 subscription still shows the
            // 5-7 day blurb.
            var expressPay = ViewModel.SelectedFundingSource.HasExpressPay && UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier >= 2;
            ExpressPaymentSpeedBlurbLabel.IsVisible = expressPay;
            PaymentSpeedBlurbLabel.IsVisible = !expressPay;

            UpdateFormValidationState();
        }

        private void DepositSourcePicker_Unfocused()
        {
            // The footer hidden by a tap on the picker frame is shown again when the picker loses
            // focus.
            Device.BeginInvokeOnMainThread(() =>
            {
                PageFooter.IsVisible = true;
            });
        }

        private void DepositSourcePicker_OnFrameTapped()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PageFooter.IsVisible = false;
            });
        }

        private async void ServiceFeePopup_Tapped(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new FeePopup());
        }

        private async void ReviewPaymentButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Passing true shows the alert for the first failed check, if that check has one.
                if (!IsFormValid(true))
                {
                    return;
                }

                // The request is built from a fee quote, so one is fetched first if missing.
                if (ViewModel.Fee == null)
                {
                    await UpdateFee();
                }

                // The note text is passed even when a request is being paid and the note is empty;
                // a false result shows an alert and no popup.
                if (!ViewModel.BuildPaymentForReview(PaymentRequestDetailsField.Text))
                {
                    ShowErrorAlert("An error has occurred.", "Your transfer could not be created. Please try again.");
                    return;
                }

                // The popup gets this same view model, including the fee and the funding source.
                await ShowPopupPageAsync(new ConfirmTransferPopup(ViewModel));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion
    }
}
