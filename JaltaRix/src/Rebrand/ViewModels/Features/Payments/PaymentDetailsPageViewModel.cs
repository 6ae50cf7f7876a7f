/*
 * Turns one selected payments-list entry into the values a payment details page binds to. A caller
 * can pass a MoneyTransferManager and a PaymentsCollectionViewModel to the two-argument
 * constructor. It can also create the object empty and call BuildViewModels with them later.
 * BuildViewModels clears the history list, copies the creator flag and picks one builder by the
 * entry's CollectionType. Each builder looks up the matching transfer, request or scheduled
 * payment in the manager's lists, fills the history list, and sets the header, detail, amount and
 * action properties. An exception raised on the way is caught in BuildViewModels, and whatever was
 * set before it stays in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.Helpers;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Helpers;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    /// <summary>
    /// Every property setter here goes through SetProperty. The builders assign these properties on
    /// the same object rather than creating a new view model for each entry.
    /// </summary>
    public class PaymentDetailsPageViewModel : BasePageViewModel
    {
        #region Properties

        #region Page Data

        /// <summary>
        /// Copied from the primary item at the start of BuildViewModels. The builders then read it
        /// to choose the receipt wording, which funding source to show and which action options
        /// appear.
        /// </summary>
        private bool _isItemCreator;
        public bool IsItemCreator
        {
            get
            {
                return _isItemCreator;
            }
            set
            {
                SetProperty(ref _isItemCreator, value);
            }
        }

        /// <summary>
        /// Only BuildRequestViewModel assigns this, from the Id of the request it looked up. Other
        /// builders leave whatever value an earlier build set.
        /// </summary>
        private int _itemID;
        public int ItemID
        {
            get
            {
                return _itemID;
            }
            set
            {
                SetProperty(ref _itemID, value);
            }
        }

        /// <summary>
        /// Every builder fills this from the primary item's InitialsText.
        /// </summary>
        private string _initials;
        public string Initials
        {
            get
            {
                return _initials;
            }
            set
            {
                SetProperty(ref _initials, value);
            }
        }

        /// <summary>
        /// Sets the same defaults as the parameterless constructor, then builds at once. The
        /// defaults must come first because BuildViewModels clears and adds to the history
        /// collection created here.
        /// </summary>
        public PaymentDetailsPageViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            _totalAmountTextColor = Color.FromHex("#3a3b42");
            _historyCollectionViewSource = new ObservableCollection<PaymentItemListViewModel>();
            _canSendReminder = true;

            BuildViewModels(moneyTransferManager, itemModel);
        }

        /// <summary>
        /// Leaves the page data empty, so BuildViewModels must be called before the properties hold
        /// anything. The history collection is still created here so that later call can clear it
        /// and add rows to it.
        /// </summary>
        public PaymentDetailsPageViewModel()
        {
            _totalAmountTextColor = Color.FromHex("#3a3b42");
            _historyCollectionViewSource = new ObservableCollection<PaymentItemListViewModel>();
            _canSendReminder = true;
        }

        #endregion

        #region Header

        /// <summary>
        /// Always copied from the primary item's AmountText. The header therefore shows the list
        /// entry's own text, while AmountText may be formatted from the raw transfer or payment
        /// record.
        /// </summary>
        private string _totalAmountText;
        public string TotalAmountText
        {
            get
            {
                return _totalAmountText;
            }
            set
            {
                SetProperty(ref _totalAmountText, value);
            }
        }

        private TextDecorations _totalAmountTextDecorations;
        public TextDecorations TotalAmountTextDecorations
        {
            get
            {
                return _totalAmountTextDecorations;
            }
            set
            {
                SetProperty(ref _totalAmountTextDecorations, value);
            }
        }

        /// <summary>
        /// Starts at the default color set in both constructors. Only BuildTransferViewModel
        /// overwrites it with the primary item's color, so other entry types keep the default or
        /// whatever a previous build left.
        /// </summary>
        private Color _totalAmountTextColor;
        public Color TotalAmountTextColor
        {
            set { SetProperty(ref _totalAmountTextColor, value); }
            get { return _totalAmountTextColor; }
        }
        #endregion

        #region Alerts

        /// <summary>
        /// Each builder copies the primary item's ShowFailureAlert into this.
        /// </summary>
        private bool _showFailure;
        public bool ShowFailure
        {
            get
            {
                return _showFailure;
            }
            set
            {
                SetProperty(ref _showFailure, value);
            }
        }

        #endregion

        #region Transfer Details

        /// <summary>
        /// Taken from the primary item's DetailsTitleText. The exception is
        /// BuildRequestResponseViewModel, which takes it from the secondary item.
        /// </summary>
        private string _title;
        public string TitleText
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        /// <summary>
        /// The request builders use this inside the read receipt text, so it is assigned before
        /// that text is built.
        /// </summary>
        private string _recipientFullName;
        public string RecipientFullName
        {
            get
            {
                return _recipientFullName;
            }
            set
            {
                SetProperty(ref _recipientFullName, value);
            }
        }

        /// <summary>
        /// Set only by the two request builders: true when the request has a ViewedWhen value.
        /// Other builders leave any earlier value.
        /// </summary>
        private bool _showReadReceipt;
        public bool ShowReadReceipt
        {
            get
            {
                return _showReadReceipt;
            }
            set
            {
                SetProperty(ref _showReadReceipt, value);
            }
        }

        private string _readReceipt;
        public string ReadReceiptText
        {
            get
            {
                return _readReceipt;
            }
            set
            {
                SetProperty(ref _readReceipt, value);
            }
        }

        private string _message;
        public string MessageText
        {
            get
            {
                return _message;
            }
            set
            {
                SetProperty(ref _message, value);
            }
        }

        /// <summary>
        /// Transfer, scheduled and recurring builders always set this true. The request builders
        /// set it true only when the request is not Pending.
        /// </summary>
        private bool _showStatus;
        public bool ShowStatus
        {
            get
            {
                return _showStatus;
            }
            set
            {
                SetProperty(ref _showStatus, value);
            }
        }

        /// <summary>
        /// Transfer and payment builders fill this with the primary item's Status enum name through
        /// ToString. The request builders use the primary item's TitleText instead.
        /// </summary>
        private string _displayStatus;
        public string StatusText
        {
            get
            {
                return _displayStatus;
            }
            set
            {
                SetProperty(ref _displayStatus, value);
            }
        }

        /// <summary>
        /// Request and transfer builders show the funding source only to the creator. Scheduled and
        /// recurring builders always show it and switch which account they look up.
        /// </summary>
        private bool _showFundingSource;
        public bool ShowFundingSource
        {
            get
            {
                return _showFundingSource;
            }
            set
            {
                SetProperty(ref _showFundingSource, value);
            }
        }

        private string _fundingSourceText;
        public string FundingSourceText
        {
            get
            {
                return _fundingSourceText;
            }
            set
            {
                SetProperty(ref _fundingSourceText, value);
            }
        }

        /// <summary>
        /// Set to "Payment method" when the looked-up account is the record's source funding
        /// source, and to "Deposit to" when it is a destination account.
        /// </summary>
        private string _fundingSourceTitleText;
        public string FundingSourceTitleText
        {
            get
            {
                return _fundingSourceTitleText;
            }
            set
            {
                SetProperty(ref _fundingSourceTitleText, value);
            }
        }

        private string _displayCreatedWhen;
        public string CreatedWhenText
        {
            get
            {
                return _displayCreatedWhen;
            }
            set
            {
                SetProperty(ref _displayCreatedWhen, value);
            }
        }

        /// <summary>
        /// Only the request builders write this, and only when the request has a LastUpdatedWhen
        /// value.
        /// </summary>
        private string _displayUpdatedWhen;
        public string UpdatedWhenText
        {
            get
            {
                return _displayUpdatedWhen;
            }
            set
            {
                SetProperty(ref _displayUpdatedWhen, value);
            }
        }
        /// <summary>
        /// Built with a date-only helper, unlike CreatedWhenText, which includes the time of day.
        /// </summary>
        private string _scheduledWhenText;
        public string ScheduledWhenText
        {
            get
            {
                return _scheduledWhenText;
            }
            set
            {
                SetProperty(ref _scheduledWhenText, value);
            }
        }

        #endregion

        #region Payment Details

        /// <summary>
        /// Transfer, scheduled and recurring builders format this from the looked-up record's
        /// Amount. The request builders copy the primary item's AmountText.
        /// </summary>
        private string _displayAmount;
        public string AmountText
        {
            get
            {
                return _displayAmount;
            }
            set
            {
                SetProperty(ref _displayAmount, value);
            }
        }

        /// <summary>
        /// Only BuildRequestViewModel assigns this raw request amount. The other builders leave it
        /// unchanged.
        /// </summary>
        private decimal _amount;
        public decimal Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                SetProperty(ref _amount, value);
            }
        }

        private bool _showFee;
        public bool ShowFee
        {
            get
            {
                return _showFee;
            }
            set
            {
                SetProperty(ref _showFee, value);
            }
        }

        private string _displayFee;
        public string FeeText
        {
            get
            {
                return _displayFee;
            }
            set
            {
                SetProperty(ref _displayFee, value);
            }
        }

        #endregion

        #region Transfer Speed Blurb

        /// <summary>
        /// True for transfers and for scheduled and recurring payments, false for both request
        /// builders.
        /// </summary>
        private bool _showTransferSpeedBlurb;
        public bool ShowTransferSpeedBlurb
        {
            get
            {
                return _showTransferSpeedBlurb;
            }
            set
            {
                SetProperty(ref _showTransferSpeedBlurb, value);
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Requests show actions only while Pending. Scheduled and recurring payments show them
        /// only to the creator, and the single scheduled builder also hides them once the item is
        /// Canceled.
        /// </summary>
        private bool _showActions;
        public bool ShowActions
        {
            get
            {
                return _showActions;
            }
            set
            {
                SetProperty(ref _showActions, value);
            }
        }

        /// <summary>
        /// Assigned by the request builders only while the request is Pending. The transfer and
        /// single scheduled-payment builders force it to false, and the remaining builders leave it
        /// untouched.
        /// </summary>
        private bool _showRequestCreatorOptions;
        public bool ShowRequestCreatorOptions
        {
            get
            {
                return _showRequestCreatorOptions;
            }
            set
            {
                SetProperty(ref _showRequestCreatorOptions, value);
            }
        }

        /// <summary>
        /// Follows the same assignment rules as ShowRequestCreatorOptions, but holds the opposite
        /// of IsItemCreator.
        /// </summary>
        private bool _showRequestRecipientOptions;
        public bool ShowRequestRecipientOptions
        {
            get
            {
                return _showRequestRecipientOptions;
            }
            set
            {
                SetProperty(ref _showRequestRecipientOptions, value);
            }
        }

        /// <summary>
        /// Set by the two scheduled-payment builders and tied to IsItemCreator. The recurring
        /// builders leave it unchanged.
        /// </summary>
        private bool _showScheduledPaymentCreatorOptions;
        public bool ShowScheduledPaymentCreatorOptions
        {
            get
            {
                return _showScheduledPaymentCreatorOptions;
            }
            set
            {
                SetProperty(ref _showScheduledPaymentCreatorOptions, value);
            }
        }

        /// <summary>
        /// Set by the two recurring builders and tied to IsItemCreator.
        /// </summary>
        private bool _showRecurringPaymentCreatorOptions;
        public bool ShowRecurringPaymentCreatorOptions
        {
            get
            {
                return _showRecurringPaymentCreatorOptions;
            }
            set
            {
                SetProperty(ref _showRecurringPaymentCreatorOptions, value);
            }
        }

        #endregion

        #region History

        /// <summary>
        /// History rows for the page. CreateRecurringPaymentHistoryCollection can replace this
        /// instance with a sorted copy, so bindings must follow the property rather than keep the
        /// first collection.
        /// </summary>
        private ObservableCollection<PaymentItemListViewModel> _historyCollectionViewSource;
        public ObservableCollection<PaymentItemListViewModel> HistoryCollectionViewSource
        {
            get
            {
                return _historyCollectionViewSource;
            }
            set
            {
                SetProperty(ref _historyCollectionViewSource, value);
            }
        }

        #endregion

        #region Request Reminders

        /// <summary>
        /// Starts true in both constructors. None of the builders here change it.
        /// </summary>
        private bool _canSendReminder;
        public bool CanSendReminder
        {
            get
            {
                return _canSendReminder;
            }
            set
            {
                SetProperty(ref _canSendReminder, value);
            }
        }

        /// <summary>
        /// No builder in this class assigns this, so it stays null until something outside sets it.
        /// </summary>
        private GetMoneyTransferNotificationLogResponse _requestReminderNotificationLog;

        public GetMoneyTransferNotificationLogResponse RequestReminderNotificationLog
        {
            get { return _requestReminderNotificationLog; }
            set { SetProperty(ref _requestReminderNotificationLog, value); }
        }

        #endregion

        #endregion

        #region Details Methods

        /// <summary>
        /// Entry point that routes the entry to one builder by CollectionType. It can be called
        /// again on the same object to show a different entry.
        /// </summary>
        public void BuildViewModels(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            try
            {
                // Clearing first stops rows from an earlier build from piling up. Scalar
                // properties are not reset here, so any property a builder skips keeps its earlier
                // value.
                HistoryCollectionViewSource.Clear();
                // Must run before the switch because every builder reads IsItemCreator.
                IsItemCreator = itemModel.PrimaryItem.IsItemCreator;

                // Transfer and TransferWithRequest share one builder. A CollectionType outside
                // these cases builds nothing beyond the cleared list and the creator flag.
                switch (itemModel.CollectionType)
                {
                    case DisplayCollectionType.Transfer:
                        BuildTransferViewModel(moneyTransferManager, itemModel);
                        break;
                    case DisplayCollectionType.TransferWithRequest:
                        BuildTransferViewModel(moneyTransferManager, itemModel);
                        break;
                    case DisplayCollectionType.TransferWithScheduledPayment:
                        BuildScheduledPaymentWithTransferViewModel(moneyTransferManager, itemModel);
                        break;
                    case DisplayCollectionType.TransferWithRecurringPayment:
                        BuildRecurringPaymentWithTransfersViewModel(moneyTransferManager, itemModel);
                        break;
                    case DisplayCollectionType.Request:
                        BuildRequestViewModel(moneyTransferManager, itemModel);
                        break;
                    case DisplayCollectionType.RequestWithResponse:
                        BuildRequestResponseViewModel(moneyTransferManager, itemModel);
                        break;
                    case DisplayCollectionType.ScheduledPayment:
                        BuildScheduledPaymentViewModel(moneyTransferManager, itemModel);
                        break;
                    case DisplayCollectionType.RecurringPayment:
                        BuildRecurringPaymentViewModel(moneyTransferManager, itemModel);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup or formatting step inside a builder ends here. The exception is
                // sent in the background and not rethrown, so the page keeps a partly filled
                // model.
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region Transfer

        /// <summary>
        /// Fills the page for a plain transfer. Header and text fields come from the primary item;
        /// amount, fee and funding source come from the transfer record in the manager.
        /// </summary>
        public void BuildTransferViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            // The history is built before the lookup, so these rows exist even if a later step
            // throws.
            CreateTransferHistoryCollection(itemModel);

            // Matches on the primary item's ItemID. With no match, FirstOrDefault gives null, and
            // the first read of transfer below throws into BuildViewModels' catch.
            GetMoneyTransferResponse transfer = moneyTransferManager.Transfers
                .Where(x => x.Id == itemModel.PrimaryItem.ItemID)
                .FirstOrDefault();

            Initials = itemModel.PrimaryItem.InitialsText;
            TotalAmountText = itemModel.PrimaryItem.AmountText;
            TotalAmountTextDecorations = itemModel.PrimaryItem.AmountTextDecoration;
            TotalAmountTextColor = itemModel.PrimaryItem.AmountTextColor;

            TitleText = itemModel.PrimaryItem.DetailsTitleText;
            RecipientFullName = itemModel.PrimaryItem.RecipientFullNameText;
            MessageText = itemModel.PrimaryItem.MessageText;

            StatusText = itemModel.PrimaryItem.Status.ToString();
            ShowStatus = true;

            // Only the creator sees which account paid. It is looked up by the transfer's
            // SourceFundingSourceId, and a missing account or a null BankName gives an empty
            // string.
            ShowFundingSource = itemModel.PrimaryItem.IsItemCreator;
            if (ShowFundingSource)
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => transfer.SourceFundingSourceId == x.Id)
                    .FirstOrDefault();
                FundingSourceText = fundingSource?.BankName ?? string.Empty;
                FundingSourceTitleText = "Payment method";
            }

            CreatedWhenText = itemModel.PrimaryItem.DateText;

            // "{0:C2}" formats as currency with two decimals in the current culture. For example,
            // 25 becomes "$25.00" under en-US.
            AmountText = string.Format("{0:C2}", transfer.Amount);
            ShowFee = itemModel.PrimaryItem.ShowFee;
            FeeText = string.Format("{0:C2}", transfer.Fee);

            ShowFailure = itemModel.PrimaryItem.ShowFailureAlert;
            ShowTransferSpeedBlurb = true;
            // Both request option flags are cleared so a transfer never shows request buttons left
            // over from an earlier build.
            ShowRequestCreatorOptions = false;
            ShowRequestRecipientOptions = false;
        }

        /// <summary>
        /// Orders the rows primary first, then secondary. Only the secondary row shows its message;
        /// when there is a single row, that row's message is hidden. ShowMessage is set on the item
        /// objects themselves, so the change also shows through itemModel.
        /// </summary>
        public void CreateTransferHistoryCollection(PaymentsCollectionViewModel collectionViewModel)
        {
            if (collectionViewModel.SecondaryItem != null)
            {
                collectionViewModel.PrimaryItem.ShowMessage = false;
                HistoryCollectionViewSource.Add(collectionViewModel.PrimaryItem);
                collectionViewModel.SecondaryItem.ShowMessage = true;
                HistoryCollectionViewSource.Add(collectionViewModel.SecondaryItem);
            }
            else
            {
                HistoryCollectionViewSource.Add(collectionViewModel.PrimaryItem);
                // Index 0 is the row just added only because BuildViewModels cleared the list
                // beforehand.
                HistoryCollectionViewSource[0].ShowMessage = false;
            }
        }

        #endregion

        #region Request

        /// <summary>
        /// Fills the page for a money request. The request record supplies the status, dates, read
        /// receipt and deposit account; the primary item supplies the display texts.
        /// </summary>
        public void BuildRequestViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            CreateRequestHistoryCollection(itemModel);

            // With no matching request this is null, and reading request.Id below throws into
            // BuildViewModels' catch.
            GetMoneyTransferRequestResponse request = moneyTransferManager.Requests
                .Where(x => x.Id == itemModel.PrimaryItem.ItemID)
                .FirstOrDefault();

            ItemID = request.Id;

            Initials = itemModel.PrimaryItem.InitialsText;
            TotalAmountText = itemModel.PrimaryItem.AmountText;
            TotalAmountTextDecorations = itemModel.PrimaryItem.AmountTextDecoration;

            TitleText = itemModel.PrimaryItem.DetailsTitleText;
            RecipientFullName = itemModel.PrimaryItem.RecipientFullNameText;
            Amount = request.Amount;

            // The cast to DateTimeOffset below is reached only when ViewedWhen has a value, so it
            // cannot fail on null.
            ShowReadReceipt = request.ViewedWhen.HasValue;
            if (ShowReadReceipt)
            {
                // The creator sees the recipient's name in the receipt; the recipient reads
                // "Viewed by you".
                if (IsItemCreator)
                {
                    ReadReceiptText = "Viewed by " + RecipientFullName + " on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString((DateTimeOffset)request.ViewedWhen);
                }
                else
                {
                    ReadReceiptText = "Viewed by you on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString((DateTimeOffset)request.ViewedWhen);
                }
            }
            MessageText = itemModel.PrimaryItem.MessageText;

            // A Pending request shows no status line; any other status shows the primary item's
            // title text.
            ShowStatus = request.Status != MoneyTransferRequestStatus.Pending;
            if (ShowStatus)
            {
                StatusText = itemModel.PrimaryItem.TitleText.ToString();
            }

            // The creator of a request is shown the account that will receive the money, taken
            // from DestinationFundingSourceId. This is hidden once the request is Declined or
            // Canceled.
            ShowFundingSource = IsItemCreator
                    && request.Status != MoneyTransferRequestStatus.Declined
                    && request.Status != MoneyTransferRequestStatus.Canceled;
            if (ShowFundingSource)
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => request.DestinationFundingSourceId == x.Id)
                    .FirstOrDefault();
                FundingSourceText = fundingSource?.BankName ?? string.Empty;
                FundingSourceTitleText = "Deposit to";
            }

            // Canceled and Declined each get a word before " on". Any other status keeps an empty
            // prefix, so the text starts with " on" followed by the local date and time.
            if (request.LastUpdatedWhen.HasValue)
            {
                string prefix = string.Empty;
                if (request.Status == MoneyTransferRequestStatus.Canceled)
                {
                    prefix = "Canceled";
                }
                if (request.Status == MoneyTransferRequestStatus.Declined)
                {
                    prefix = "Declined";
                }
                UpdatedWhenText = prefix + " on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(request.LastUpdatedWhen.Value);
            }

            CreatedWhenText = "Requested on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(request.CreatedWhen);

            // Amount and fee texts come from the primary item here rather than being formatted
            // from request.Amount.
            AmountText = itemModel.PrimaryItem.AmountText;
            ShowFee = itemModel.PrimaryItem.ShowFee;
            FeeText = itemModel.PrimaryItem.FeeText;

            ShowFailure = itemModel.PrimaryItem.ShowFailureAlert;

            ShowTransferSpeedBlurb = false;
            // Actions appear only while the request is Pending. The creator then gets creator
            // options and the other party gets recipient options.
            ShowActions = request.Status == MoneyTransferRequestStatus.Pending;

            if (ShowActions)
            {
                ShowRequestCreatorOptions = IsItemCreator;
                ShowRequestRecipientOptions = !IsItemCreator;
            }
        }

        /// <summary>
        /// Same output as BuildRequestViewModel, but the request is found through the secondary
        /// item's ItemID, and the title and name come from the secondary item. The message, amount
        /// and status texts still come from the primary item. ItemID and Amount are not assigned,
        /// and SecondaryItem must not be null.
        /// </summary>
        public void BuildRequestResponseViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            CreateRequestHistoryCollection(itemModel);

            GetMoneyTransferRequestResponse request = moneyTransferManager.Requests
                .Where(x => x.Id == itemModel.SecondaryItem.ItemID)
                .FirstOrDefault();

            Initials = itemModel.PrimaryItem.InitialsText;
            TotalAmountText = itemModel.PrimaryItem.AmountText;
            TotalAmountTextDecorations = itemModel.PrimaryItem.AmountTextDecoration;

            TitleText = itemModel.SecondaryItem.DetailsTitleText;
            RecipientFullName = itemModel.SecondaryItem.RecipientFullNameText;

            ShowReadReceipt = request.ViewedWhen.HasValue;
            if (ShowReadReceipt)
            {
                if (IsItemCreator)
                {
                    ReadReceiptText = "Viewed by " + RecipientFullName + " on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString((DateTimeOffset)request.ViewedWhen);
                }
                else
                {
                    ReadReceiptText = "Viewed by you on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString((DateTimeOffset)request.ViewedWhen);
                }
            }
            MessageText = itemModel.PrimaryItem.MessageText;

            ShowStatus = request.Status != MoneyTransferRequestStatus.Pending;
            if (ShowStatus)
            {
                StatusText = itemModel.PrimaryItem.TitleText.ToString();
            }

            ShowFundingSource = IsItemCreator
                    && request.Status != MoneyTransferRequestStatus.Declined
                    && request.Status != MoneyTransferRequestStatus.Canceled;
            if (ShowFundingSource)
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => request.DestinationFundingSourceId == x.Id)
                    .FirstOrDefault();
                FundingSourceText = fundingSource?.BankName ?? string.Empty;
                FundingSourceTitleText = "Deposit to";
            }

            if (request.LastUpdatedWhen.HasValue)
            {
                string prefix = string.Empty;
                if (request.Status == MoneyTransferRequestStatus.Canceled)
                {
                    prefix = "Canceled";
                }
                if (request.Status == MoneyTransferRequestStatus.Declined)
                {
                    prefix = "Declined";
                }
                UpdatedWhenText = prefix + " on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(request.LastUpdatedWhen.Value);
            }

            CreatedWhenText = "Requested on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(request.CreatedWhen);

            AmountText = itemModel.PrimaryItem.AmountText;
            ShowFee = itemModel.PrimaryItem.ShowFee;
            FeeText = itemModel.PrimaryItem.FeeText;

            ShowFailure = itemModel.PrimaryItem.ShowFailureAlert;

            ShowTransferSpeedBlurb = false;
            ShowActions = request.Status == MoneyTransferRequestStatus.Pending;

            if (ShowActions)
            {
                ShowRequestCreatorOptions = IsItemCreator;
                ShowRequestRecipientOptions = !IsItemCreator;
            }
        }

        /// <summary>
        /// Puts the primary row first. When a secondary row exists, it is added second and is the
        /// only row showing its message; otherwise the single row's message is hidden. Index access
        /// relies on the list being empty beforehand.
        /// </summary>
        public void CreateRequestHistoryCollection(PaymentsCollectionViewModel collectionViewModel)
        {
            HistoryCollectionViewSource.Add(collectionViewModel.PrimaryItem);

            if (collectionViewModel.SecondaryItem != null)
            {
                HistoryCollectionViewSource.Add(collectionViewModel.SecondaryItem);
                HistoryCollectionViewSource[0].ShowMessage = false;
                HistoryCollectionViewSource[1].ShowMessage = true;
            }
            else
            {
                HistoryCollectionViewSource[0].ShowMessage = false;
            }
        }

        #endregion

        #region Payment

        /// <summary>
        /// Fills the page for a one-off scheduled payment found by the primary item's ItemID.
        /// Amount, fee and dates come from that record.
        /// </summary>
        public void BuildScheduledPaymentViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            CreateTransferHistoryCollection(itemModel);

            GetMoneyTransferScheduledPaymentResponse scheduledPayment = moneyTransferManager.ScheduledPayments
                .Where(x => x.Id == itemModel.PrimaryItem.ItemID)
                .FirstOrDefault();

            Initials = itemModel.PrimaryItem.InitialsText;
            TotalAmountText = itemModel.PrimaryItem.AmountText;
            TotalAmountTextDecorations = itemModel.PrimaryItem.AmountTextDecoration;

            TitleText = itemModel.PrimaryItem.DetailsTitleText;
            RecipientFullName = itemModel.PrimaryItem.RecipientFullNameText;
            MessageText = itemModel.PrimaryItem.MessageText;

            StatusText = itemModel.PrimaryItem.Status.ToString();
            ShowStatus = true;

            // The funding source is always shown. Its meaning depends on the viewer, as the
            // branches below choose.
            ShowFundingSource = true;
            // The creator sees the account the payment is drawn from. Anyone else sees their own
            // first account flagged DefaultDestination; with none, the text is empty.
            if (IsItemCreator)
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => scheduledPayment.SourceFundingSourceId == x.Id)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }
            else
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => x.DefaultDestination == true)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }
            FundingSourceTitleText = IsItemCreator ? "Payment method" : "Deposit to";

            // The creation time is converted from UTC to local date and time, while the scheduled
            // day is shown as a date only.
            CreatedWhenText = "Created on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(scheduledPayment.CreatedWhen);
            ScheduledWhenText = "Scheduled for " + DateTimeHelper.DateTimeOffsetToLocalShortDateString(scheduledPayment.ScheduledWhen);

            AmountText = string.Format("{0:C2}", scheduledPayment.Amount);
            ShowFee = itemModel.PrimaryItem.ShowFee;
            FeeText = string.Format("{0:C2}", scheduledPayment.Fee);

            ShowFailure = itemModel.PrimaryItem.ShowFailureAlert;
            ShowTransferSpeedBlurb = true;
            ShowRequestCreatorOptions = false;
            ShowRequestRecipientOptions = false;
            // Both actions and creator options stay hidden for non-creators and for a Canceled
            // payment.
            ShowActions = IsItemCreator && itemModel.PrimaryItem.Status != DisplayItemStatus.Canceled;
            ShowScheduledPaymentCreatorOptions = IsItemCreator && itemModel.PrimaryItem.Status != DisplayItemStatus.Canceled;
        }

        /// <summary>
        /// Like BuildScheduledPaymentViewModel, but the scheduled payment is found through the
        /// secondary item's ItemID. Actions are not hidden for Canceled items, and the request
        /// option flags are not assigned.
        /// </summary>
        public void BuildScheduledPaymentWithTransferViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            CreateTransferHistoryCollection(itemModel);

            GetMoneyTransferScheduledPaymentResponse scheduledPayment = moneyTransferManager.ScheduledPayments
                .Where(x => x.Id == itemModel.SecondaryItem.ItemID)
                .FirstOrDefault();

            Initials = itemModel.PrimaryItem.InitialsText;
            TotalAmountText = itemModel.PrimaryItem.AmountText;
            TotalAmountTextDecorations = itemModel.PrimaryItem.AmountTextDecoration;

            TitleText = itemModel.PrimaryItem.DetailsTitleText;
            RecipientFullName = itemModel.PrimaryItem.RecipientFullNameText;
            MessageText = itemModel.PrimaryItem.MessageText;

            StatusText = itemModel.PrimaryItem.Status.ToString();
            ShowStatus = true;

            ShowFundingSource = true;
            if (IsItemCreator)
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => scheduledPayment.SourceFundingSourceId == x.Id)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }
            else
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => x.DefaultDestination == true)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }
            FundingSourceTitleText = IsItemCreator ? "Payment method" : "Deposit to";

            CreatedWhenText = "Created on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(scheduledPayment.CreatedWhen);
            ScheduledWhenText = "Scheduled for " + DateTimeHelper.DateTimeOffsetToLocalShortDateString(scheduledPayment.ScheduledWhen);

            AmountText = string.Format("{0:C2}", scheduledPayment.Amount);
            ShowFee = itemModel.PrimaryItem.ShowFee;
            FeeText = string.Format("{0:C2}", scheduledPayment.Fee);

            ShowFailure = itemModel.PrimaryItem.ShowFailureAlert;
            ShowTransferSpeedBlurb = true;
            ShowActions = IsItemCreator;
            ShowScheduledPaymentCreatorOptions = IsItemCreator;
        }

        /// <summary>
        /// Same steps as BuildScheduledPaymentViewModel for a recurring payment found by the
        /// primary item's ItemID. It sets the recurring creator options instead of the scheduled
        /// ones and has no Canceled check.
        /// </summary>
        public void BuildRecurringPaymentViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            CreateTransferHistoryCollection(itemModel);

            GetMoneyTransferScheduledPaymentResponse scheduledPayment = moneyTransferManager.ScheduledPayments
                .Where(x => x.Id == itemModel.PrimaryItem.ItemID)
                .FirstOrDefault();

            Initials = itemModel.PrimaryItem.InitialsText;
            TotalAmountText = itemModel.PrimaryItem.AmountText;
            TotalAmountTextDecorations = itemModel.PrimaryItem.AmountTextDecoration;

            TitleText = itemModel.PrimaryItem.DetailsTitleText;
            RecipientFullName = itemModel.PrimaryItem.RecipientFullNameText;
            MessageText = itemModel.PrimaryItem.MessageText;

            StatusText = itemModel.PrimaryItem.Status.ToString();
            ShowStatus = true;

            ShowFundingSource = true;
            if (IsItemCreator)
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => scheduledPayment.SourceFundingSourceId == x.Id)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }
            else
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => x.DefaultDestination == true)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }

            FundingSourceTitleText = IsItemCreator ? "Payment method" : "Deposit to";

            CreatedWhenText = "Created on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(scheduledPayment.CreatedWhen);
            ScheduledWhenText = "Scheduled for " + DateTimeHelper.DateTimeOffsetToLocalShortDateString(scheduledPayment.ScheduledWhen);

            AmountText = string.Format("{0:C2}", scheduledPayment.Amount);
            ShowFee = itemModel.PrimaryItem.ShowFee;
            FeeText = string.Format("{0:C2}", scheduledPayment.Fee);

            ShowFailure = itemModel.PrimaryItem.ShowFailureAlert;
            ShowTransferSpeedBlurb = true;
            ShowActions = IsItemCreator;
            ShowRecurringPaymentCreatorOptions = IsItemCreator;
        }

        /// <summary>
        /// Unlike the other builders, the history here comes from the manager's transfers rather
        /// than from the primary and secondary rows. The primary item therefore never becomes a
        /// history row, though it still supplies the header and text fields.
        /// </summary>
        public void BuildRecurringPaymentWithTransfersViewModel(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel itemModel)
        {
            // SecondaryItem must be set, since its ItemID identifies the recurring payment. A
            // missing match throws at recurringPayment.Id below.
            GetMoneyTransferScheduledPaymentResponse recurringPayment = moneyTransferManager.ScheduledPayments
                .Where(x => x.Id == itemModel.SecondaryItem.ItemID)
                .FirstOrDefault();

            // Collects every transfer linked to this recurring payment. An empty list leaves the
            // history with only the secondary row.
            List<GetMoneyTransferResponse> transfers = moneyTransferManager.Transfers
                .Where(x => x.MoneyTransferScheduledPaymentId == recurringPayment.Id)
                .ToList();

            CreateRecurringPaymentHistoryCollection(moneyTransferManager, itemModel, transfers);

            Initials = itemModel.PrimaryItem.InitialsText;
            TotalAmountText = itemModel.PrimaryItem.AmountText;
            TotalAmountTextDecorations = itemModel.PrimaryItem.AmountTextDecoration;

            TitleText = itemModel.PrimaryItem.DetailsTitleText;
            RecipientFullName = itemModel.PrimaryItem.RecipientFullNameText;
            MessageText = itemModel.PrimaryItem.MessageText;

            StatusText = itemModel.PrimaryItem.Status.ToString();
            ShowStatus = true;

            ShowFundingSource = true;
            if (IsItemCreator)
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => recurringPayment.SourceFundingSourceId == x.Id)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }
            else
            {
                GetMoneyTransferFundingSourceResponse fundingSource = moneyTransferManager.FundingSources
                    .Where(x => x.DefaultDestination == true)
                    .FirstOrDefault();

                FundingSourceText = fundingSource?.BankName ?? string.Empty;
            }

            FundingSourceTitleText = IsItemCreator ? "Payment method" : "Deposit to";

            CreatedWhenText = "Created on " + DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(recurringPayment.CreatedWhen);
            ScheduledWhenText = "Scheduled for " + DateTimeHelper.DateTimeOffsetToLocalShortDateString(recurringPayment.ScheduledWhen);

            AmountText = string.Format("{0:C2}", recurringPayment.Amount);
            ShowFee = itemModel.PrimaryItem.ShowFee;
            FeeText = string.Format("{0:C2}", recurringPayment.Fee);

            ShowFailure = itemModel.PrimaryItem.ShowFailureAlert;
            ShowTransferSpeedBlurb = true;
            ShowActions = IsItemCreator;
            ShowRecurringPaymentCreatorOptions = IsItemCreator;
        }

        /// <summary>
        /// Adds the secondary row and one row per transfer, with messages hidden on the transfer
        /// rows, then sorts the result newest first.
        /// </summary>
        public void CreateRecurringPaymentHistoryCollection(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel collectionViewModel, List<GetMoneyTransferResponse> transfers)
        {
            HistoryCollectionViewSource.Add(collectionViewModel.SecondaryItem);

            foreach (var transfer in transfers)
            {
                // Each transfer row is built from the transfer record and its CreatedWhen through
                // PaymentItemListViewModel.BuildViewModelForTransfer.
                PaymentItemListViewModel transferListViewModel = PaymentItemListViewModel.BuildViewModelForTransfer(
                    transfer, transfer.CreatedWhen, moneyTransferManager);

                transferListViewModel.ShowMessage = false;
                HistoryCollectionViewSource.Add(transferListViewModel);
            }

            // The sorted copy replaces the collection instead of being reordered in place, so the
            // view gets the new list through the property setter. For rows created on days 1, 5
            // and 3, the order becomes 5, 3, 1. OrderByDescending keeps insertion order for equal
            // CreatedDateTime values, so the secondary row stays ahead of a transfer with the same
            // time.
            HistoryCollectionViewSource = new ObservableCollection<PaymentItemListViewModel>(
                HistoryCollectionViewSource.OrderByDescending(x => x.CreatedDateTime));
        }

        #endregion

        #endregion
    }
}
