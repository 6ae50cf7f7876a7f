/*
 * Turns money-transfer API responses into flat display rows for a payments list. The rows cover
 * one-off transfers, transfer responses, requests, request responses, scheduled payments and
 * recurring payments. Each BuildViewModelFor… factory constructs the model from its response and
 * fills the display fields in a fixed order: first the kind, then a display status mapped from the
 * API status, then whether the current user created the item, then the texts, colours and
 * decorations that depend on those three. Ownership is decided from the MoneyTransferManager's
 * funding sources or customer id, and names and initials come from the static UserData. BuildTitle
 * and BuildDetailsTitle dispatch on the kind to the per-kind text helpers.
 */
using System;
using System.Linq;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Helpers;
using Xamarin.Forms;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;

namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    public partial class PaymentItemListViewModel
    {
        public int ItemID { get; set; }

        /// <summary>
        /// Base amount, read from the model by the factories. The side that did not create a
        /// transfer, scheduled or recurring payment sees it behind a plus sign, and request and
        /// request-response rows show it without any sign.
        /// </summary>
        private decimal _amount { get; set; }

        /// <summary>
        /// Amount shown to the creator of transfers, transfer responses, scheduled payments and
        /// recurring payments. Request and request-response builders never read it.
        /// </summary>
        private decimal _totalAmount { get; set; }

        /// <summary>
        /// Optional fee. FeeText is set only when ShowFee is true and this has a value; otherwise
        /// FeeText is left as it is.
        /// </summary>
        private decimal? _fee { get; set; }

        /// <summary>
        /// Date shown on transfer, transfer-response, request and request-response rows through
        /// their date-text builders.
        /// </summary>
        public DateTimeOffset CreatedDateTime { get; set; }

        private DateTimeOffset? _updatedDateTime { get; set; }

        /// <summary>
        /// Date for scheduled and recurring rows. Those builders cast it to DateTimeOffset, which
        /// throws InvalidOperationException when it has no value.
        /// </summary>
        private DateTimeOffset? _scheduledDateTime { get; set; }

        public DisplayItemType Type { get; set; }

        public DisplayItemStatus Status { get; set; }

        /// <summary>
        /// Set right after Status in every factory, because initials, title, amount sign, fee
        /// visibility and the to/from wording all branch on it. Its meaning is decided per kind by
        /// the Determine…Owner methods.
        /// </summary>
        public bool IsItemCreator { get; set; }

        public string InitialsText { get; set; }

        public string TitleText { get; set; }

        public string DetailsTitleText { get; set; }

        /// <summary>
        /// Taken from the raw API status for transfers and from the mapped status for transfer
        /// responses. It is forced to false for scheduled and recurring rows, and the request
        /// builders do not assign it.
        /// </summary>
        public bool ShowFailureAlert { get; set; }

        public string AmountText { get; set; }

        /// <summary>
        /// Strikethrough for canceled transfers and transfer responses, and always for request
        /// responses; None everywhere else.
        /// </summary>
        public TextDecorations AmountTextDecoration { get; set; }

        public string DateText { get; set; }

        public bool ShowFee { get; set; }

        public string FeeText { get; set; }

        public string MessageText { get; set; }

        /// <summary>
        /// Only the transfer-response builder assigns this, setting it to false; the other builders
        /// do not touch it.
        /// </summary>
        public bool ShowMessage { get; set; }

        public string RecipientFullNameText { get; set; }

        /// <summary>
        /// Fills a row for a one-off transfer. Status and ownership are computed first because
        /// every later step reads model.Status or model.IsItemCreator.
        /// </summary>
        public static PaymentItemListViewModel BuildViewModelForTransfer(GetMoneyTransferResponse transfer, DateTimeOffset transferDateTime, MoneyTransferManager moneyTransferManager)
        {
            var model = new PaymentItemListViewModel(transfer, transferDateTime);

            model.Type = DisplayItemType.Transfer;
            model.Status = DetermineTransferStatus(transfer);
            // The current user counts as the creator when the transfer's source funding source is
            // one of the funding sources held by the manager.
            model.IsItemCreator = DetermineTransferOwner(transfer, moneyTransferManager);
            model.RecipientFullNameText = UserData.CoparentName;
            model.InitialsText = GetItemCreatorInitials(model.IsItemCreator);
            model.TitleText = BuildTitle(model.Type, model.Status, model.IsItemCreator);
            model.ShowFailureAlert = DetermineTransferShowFailureAlert(transfer);
            // The creator sees the total behind an em dash, and the other side sees the base
            // amount behind a plus. For example, a total of 10.50 and an amount of 10.00 give
            // "—$10.50" for the creator and "+$10.00" for the recipient under an en-US culture.
            model.AmountText = BuildTransferAmountText(model._totalAmount, model._amount, model.IsItemCreator);
            // Only Completed rows get a resource colour: SecondaryRed for the creator and
            // PrimaryDarkGreen for the recipient. Every other status gets the fixed hex colour.
            model.AmountTextColor = DetermineAmountTextColor(model.Status, model.IsItemCreator);
            model.AmountTextDecoration = model.Status == DisplayItemStatus.Canceled ? TextDecorations.Strikethrough : TextDecorations.None;
            model.DateText = BuildTransferDateText(model.CreatedDateTime);
            // The fee is shown to the creator only; for the Transfer kind the type check always
            // passes once the user is the creator.
            model.ShowFee = DetermineTransferShowFee(model.Type, model.IsItemCreator);
            if (model.ShowFee)
            {
                // When the fee has no value, FeeText stays unset, so ShowFee can be true with no
                // fee text.
                if (model._fee.HasValue) { model.FeeText = BuildFeeText(model._fee.Value); }
            }
            // Transfers and requests take their message from Description, while request responses
            // use Notes.
            model.MessageText = transfer.Description;
            model.DetailsTitleText = BuildDetailsTitle(model.Type, model.IsItemCreator);

            return model;
        }

        /// <summary>
        /// Fills a transfer-response row from scheduled-payment data. It reuses the
        /// scheduled-payment status and owner rules together with transfer-style amount and date
        /// texts.
        /// </summary>
        public static PaymentItemListViewModel BuildViewModelForTransferResponse(GetMoneyTransferScheduledPaymentResponse transfer, MoneyTransferManager moneyTransferManager)
        {
            var model = new PaymentItemListViewModel(transfer);

            model.Type = DisplayItemType.TransferResponse;
            model.Status = DetermineScheduledPaymentStatus(transfer);
            model.IsItemCreator = DetermineScheduledPaymentOwner(transfer, moneyTransferManager);
            model.RecipientFullNameText = UserData.CoparentName;
            model.InitialsText = GetItemCreatorInitials(model.IsItemCreator);
            model.TitleText = BuildTitle(model.Type, model.Status, model.IsItemCreator);
            // The failure alert here follows the mapped status, whereas the transfer builder reads
            // the raw API status.
            model.ShowFailureAlert = model.Status == DisplayItemStatus.Failed;
            model.AmountText = BuildTransferAmountText(model._totalAmount, model._amount, model.IsItemCreator);
            model.AmountTextColor = DetermineAmountTextColor(model.Status, model.IsItemCreator);
            model.AmountTextDecoration = model.Status == DisplayItemStatus.Canceled ? TextDecorations.Strikethrough : TextDecorations.None;
            model.DateText = BuildTransferDateText(model.CreatedDateTime);
            model.ShowMessage = false;
            // DetermineTransferShowFee reaches its default branch for TransferResponse and returns
            // false, so the fee block below does not run for these rows.
            model.ShowFee = DetermineTransferShowFee(model.Type, model.IsItemCreator);
            if (model.ShowFee)
            {
                if (model._fee.HasValue) { model.FeeText = BuildFeeText(model._fee.Value); }
            }
            // BuildDetailsTitle has no TransferResponse case, so these rows get an empty details
            // title.
            model.DetailsTitleText = BuildDetailsTitle(model.Type, model.IsItemCreator);

            return model;
        }

        /// <summary>
        /// Maps the nullable API transfer status to a display status. A missing value, or any
        /// status not listed, maps to Unknown.
        /// </summary>
        public static DisplayItemStatus DetermineTransferStatus(GetMoneyTransferResponse primaryItem)
        {
            if (!primaryItem.Status.HasValue) { return DisplayItemStatus.Unknown; }

            switch (primaryItem.Status.Value)
            {
                case MoneyTransferStatus.Cancelled: return DisplayItemStatus.Canceled;
                case MoneyTransferStatus.Completed: return DisplayItemStatus.Completed;
                case MoneyTransferStatus.Failed: return DisplayItemStatus.Failed;
                case MoneyTransferStatus.Pending: return DisplayItemStatus.Pending;
                default: return DisplayItemStatus.Unknown;
            }
        }

        /// <summary>
        /// True when any funding source held by the manager has the transfer's
        /// SourceFundingSourceId; an empty list gives false. Scheduled and recurring payments use
        /// the same test.
        /// </summary>
        public static bool DetermineTransferOwner(GetMoneyTransferResponse primaryItem, MoneyTransferManager moneyTransferManager)
        {
            var firstFundingSource = moneyTransferManager.FundingSources.Where(X => X.Id == primaryItem.SourceFundingSourceId).Any();

            return firstFundingSource ? true : false;
        }

        /// <summary>
        /// Builds "&lt;status&gt; to &lt;coparent&gt;" for the creator and "&lt;status&gt; from
        /// &lt;coparent&gt;" otherwise. For example, Completed with the creator gives "Completed to
        /// " plus the coparent name. An unmapped status gives an empty prefix, so the text starts
        /// with " to ".
        /// </summary>
        public static string BuildTransferDisplayTitle(DisplayItemStatus itemStatus, bool isItemCreator)
        {
            var titleStatus = TransferStatusToString(itemStatus);

            var to = isItemCreator ? " to " : " from ";

            var coparentName = UserData.CoparentName;

            return titleStatus + to + coparentName;
        }

        /// <summary>
        /// Builds "&lt;status&gt; by you" for the creator and "&lt;status&gt; by &lt;coparent&gt;"
        /// otherwise. For example, Failed with a non-creator gives "Failed by " plus the coparent
        /// name.
        /// </summary>
        public static string BuildTransferResponseDisplayTitle(DisplayItemStatus itemStatus, bool isItemCreator)
        {
            var titleStatus = TransferStatusToString(itemStatus);

            if (isItemCreator) { return titleStatus + " by you"; }

            return titleStatus + " by " + UserData.CoparentName;
        }

        /// <summary>
        /// Only the four transfer statuses get words; any other status, such as Scheduled,
        /// Requested, Declined or Unknown, gives an empty string.
        /// </summary>
        public static string TransferStatusToString(DisplayItemStatus status)
        {
            switch (status)
            {
                case DisplayItemStatus.Canceled: return "Canceled";
                case DisplayItemStatus.Completed: return "Completed";
                case DisplayItemStatus.Failed: return "Failed";
                case DisplayItemStatus.Pending: return "Pending";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// True only when the API status is present and equals Failed.
        /// </summary>
        public static bool DetermineTransferShowFailureAlert(GetMoneyTransferResponse primaryItem)
        {
            if (!primaryItem.Status.HasValue) { return false; }

            if (primaryItem.Status.Value == MoneyTransferStatus.Failed) { return true; }

            return false;
        }

        /// <summary>
        /// Non-creators never see a fee. For creators, only Transfer, RecurringPayment and
        /// ScheduledPayment qualify, so Request, RequestResponse and TransferResponse return false.
        /// </summary>
        public static bool DetermineTransferShowFee(DisplayItemType itemType, bool isItemCreator)
        {
            if (!isItemCreator) { return false; }

            switch (itemType)
            {
                case DisplayItemType.Transfer: return true;
                case DisplayItemType.RecurringPayment: return true;
                case DisplayItemType.ScheduledPayment: return true;
                default: return false;
            }
        }

        /// <summary>
        /// The creator's text puts totalAmount behind an em dash character, not a hyphen; the other
        /// side's text puts amount behind a plus. The C2 format applies the current culture's
        /// currency symbol and two decimals.
        /// </summary>
        public static string BuildTransferAmountText (decimal totalAmount, decimal amount, bool isItemCreator)
        {
            if (isItemCreator) { return string.Format("—{0:C2}", totalAmount); }

            return string.Format("+{0:C2}", amount);
        }

        /// <summary>
        /// Rows that are not completed get a fixed hex colour. Completed rows read a named colour
        /// from Application.Current.Resources, and that key must exist there: a failed lookup
        /// leaves the out value null, and the unboxing cast then throws.
        /// </summary>
        public static Color DetermineAmountTextColor(DisplayItemStatus status, bool isItemCreator)
        {
            if (status != DisplayItemStatus.Completed) { return Color.FromHex("#3a3b42"); }

            if (isItemCreator)
            {
                Application.Current.Resources.TryGetValue("SecondaryRed", out object secondaryRedResourceValue);
                return (Color)secondaryRedResourceValue;
            }

            Application.Current.Resources.TryGetValue("PrimaryDarkGreen", out object primaryDarkGreenResourceValue);
            return (Color)primaryDarkGreenResourceValue;
        }

        /// <summary>
        /// Formats the created date through DateTimeHelper; the request and request-response date
        /// builders call the same helper method.
        /// </summary>
        public static string BuildTransferDateText(DateTimeOffset dateTimeOffset)
        {
            return DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(dateTimeOffset);
        }

        /// <summary>
        /// Fills a row for a request that has been declined or canceled. LastUpdatedWhen, cast to
        /// DateTimeOffset, is passed to the constructor together with the request.
        /// </summary>
        public static PaymentItemListViewModel BuildViewModelForRequestResponse(GetMoneyTransferRequestResponse request, MoneyTransferManager moneyTransferManager)
        {
            var model = new PaymentItemListViewModel(request, (DateTimeOffset)request.LastUpdatedWhen);

            model.Type = DisplayItemType.RequestResponse;
            model.Status = DetermineRequestResponseStatus(request);
            model.IsItemCreator = DetermineRequestResponseOwner(request, moneyTransferManager);
            model.RecipientFullNameText = UserData.CoparentName;
            model.InitialsText = GetItemCreatorInitials(model.IsItemCreator);
            model.TitleText = BuildTitle(model.Type, model.Status, model.IsItemCreator);
            // The amount is plain currency with no sign and a fixed colour, and it is always
            // struck through whatever the status.
            model.AmountText = BuildRequestResponseAmountText(model._amount);
            model.AmountTextColor = Color.FromHex("#3a3b42");
            model.AmountTextDecoration = TextDecorations.Strikethrough;
            model.DateText = BuildRequestResponseDateText(model.CreatedDateTime);
            model.ShowFee = false;
            // The message comes from Notes here, not from Description.
            model.MessageText = request.Notes;
            model.DetailsTitleText = BuildDetailsTitle(model.Type, model.IsItemCreator);

            return model;
        }

        /// <summary>
        /// Accepted maps to Requested, Cancelled to Canceled and Declined to Declined; anything
        /// else is Unknown.
        /// </summary>
        public static DisplayItemStatus DetermineRequestResponseStatus(GetMoneyTransferRequestResponse primaryItem)
        {
            switch (primaryItem.Status)
            {
                case MoneyTransferRequestStatus.Accepted: return DisplayItemStatus.Requested;
                case MoneyTransferRequestStatus.Cancelled: return DisplayItemStatus.Canceled;
                case MoneyTransferRequestStatus.Declined: return DisplayItemStatus.Declined;
                default: return DisplayItemStatus.Unknown;
            }
        }

        /// <summary>
        /// Ownership depends on the status. For Declined, the current customer is the creator when
        /// they are not the request's destination; for Cancelled, when they are. Any other status
        /// gives false. For example, with customer id 7 and destination 7, Declined gives false and
        /// Cancelled gives true.
        /// </summary>
        public static bool DetermineRequestResponseOwner(GetMoneyTransferRequestResponse request, MoneyTransferManager moneyTransferManager)
        {
            switch (request.Status)
            {
                case MoneyTransferRequestStatus.Declined: return moneyTransferManager.Customer.Id != request.DestinationCustomerId;
                case MoneyTransferRequestStatus.Cancelled: return moneyTransferManager.Customer.Id == request.DestinationCustomerId;
                default: return false;
            }
        }

        /// <summary>
        /// Uses the same "by you" / "by &lt;coparent&gt;" wording as transfer responses, with the
        /// status word from RequestResponseStatusToString. Requested or Unknown give an empty
        /// status word, so the title starts with " by ".
        /// </summary>
        public static string BuildRequestResponseDisplayTitle(DisplayItemStatus status, bool isItemCreator)
        {
            var titleStatus = RequestResponseStatusToString(status);

            if (isItemCreator) { return titleStatus + " by you"; }

            return titleStatus + " by " + UserData.CoparentName;
        }

        /// <summary>
        /// Only Declined and Canceled have words here; every other status gives an empty string.
        /// </summary>
        public static string RequestResponseStatusToString(DisplayItemStatus status)
        {
            switch (status)
            {
                case DisplayItemStatus.Declined: return "Declined";
                case DisplayItemStatus.Canceled: return "Canceled";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Unsigned currency text; for example, 25 gives "$25.00" under en-US.
        /// </summary>
        public static string BuildRequestResponseAmountText (decimal amount)
        {
            return string.Format("{0:C2}", amount);
        }

        public static string BuildRequestResponseDateText(DateTimeOffset dateTimeOffset)
        {
            return DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(dateTimeOffset);
        }

        /// <summary>
        /// Fills a row for a one-off scheduled payment. Compared with a transfer row, it has a
        /// fixed colour, no strikethrough even when canceled, no failure alert, and a date taken
        /// from _scheduledDateTime.
        /// </summary>
        public static PaymentItemListViewModel BuildViewModelForScheduledPayment (GetMoneyTransferScheduledPaymentResponse scheduledPayment, MoneyTransferManager moneyTransferManager)
        {
            var model = new PaymentItemListViewModel(scheduledPayment);

            model.Type = DisplayItemType.ScheduledPayment;
            model.Status = DetermineScheduledPaymentStatus(scheduledPayment);
            model.IsItemCreator = DetermineScheduledPaymentOwner(scheduledPayment, moneyTransferManager);
            model.InitialsText = GetItemCreatorInitials(model.IsItemCreator);
            model.TitleText = BuildTitle(model.Type, model.Status, model.IsItemCreator);
            model.ShowFailureAlert = false;
            model.AmountText = BuildScheduledPaymentAmountText(model._totalAmount, model._amount, model.IsItemCreator);
            model.AmountTextColor = Color.FromHex("#3a3b42");
            model.AmountTextDecoration = TextDecorations.None;
            // The cast throws InvalidOperationException when _scheduledDateTime is null, so a
            // scheduled payment must carry a date.
            model.DateText = BuildScheduledPaymentDateText((DateTimeOffset)model._scheduledDateTime);
            // Fee visibility is the creator flag itself, which gives the same result as
            // DetermineScheduledPaymentShowFee for this kind.
            model.ShowFee = model.IsItemCreator;
            if (model.ShowFee)
            {
                if (model._fee.HasValue) { model.FeeText = BuildFeeText(model._fee.Value); }
            }
            model.MessageText = scheduledPayment.Description;
            model.DetailsTitleText = BuildDetailsTitle(model.Type, model.IsItemCreator);
            model.RecipientFullNameText = UserData.CoparentName;

            return model;
        }

        /// <summary>
        /// Active becomes Scheduled and Failed stays Failed. Paid-in-full and every stopped variant
        /// collapse to Canceled, and any other value is Unknown.
        /// </summary>
        public static DisplayItemStatus DetermineScheduledPaymentStatus(GetMoneyTransferScheduledPaymentResponse primaryItem)
        {
            switch (primaryItem.Status)
            {
                case MoneyTransferScheduledPaymentStatus.Active: return DisplayItemStatus.Scheduled;
                case MoneyTransferScheduledPaymentStatus.Failed: return DisplayItemStatus.Failed;
                case MoneyTransferScheduledPaymentStatus.PaidInFull: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.Stopped: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedByCreator: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedByRecipient: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedForNoFundingSource: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedInitiationFailure: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedStoredInstrumentClosed: return DisplayItemStatus.Canceled;
                default: return DisplayItemStatus.Unknown;
            }
        }

        /// <summary>
        /// Applies the same funding-source test as DetermineTransferOwner to the scheduled
        /// payment's SourceFundingSourceId.
        /// </summary>
        public static bool DetermineScheduledPaymentOwner(GetMoneyTransferScheduledPaymentResponse primaryItem, MoneyTransferManager moneyTransferManager)
        {
            var firstFundingSource = moneyTransferManager.FundingSources.Where(X => X.Id == primaryItem.SourceFundingSourceId).Any();

            return firstFundingSource ? true : false;
        }

        /// <summary>
        /// The title starts with the fixed word "Scheduled" whatever the status, followed by to or
        /// from and the coparent name.
        /// </summary>
        public static string BuildScheduledPaymentDisplayTitle(DisplayItemStatus itemStatus, bool isItemCreator)
        {
            var titleStatus = "Scheduled";

            var to = isItemCreator ? " to " : " from ";

            var coparentName = UserData.CoparentName;

            return titleStatus + to + coparentName;
        }

        /// <summary>
        /// Same rule as DetermineTransferShowFee: creators only, and only for Transfer,
        /// RecurringPayment and ScheduledPayment.
        /// </summary>
        public static bool DetermineScheduledPaymentShowFee(DisplayItemType itemType, bool isItemCreator)
        {
            if (!isItemCreator) { return false; }

            switch (itemType)
            {
                case DisplayItemType.Transfer: return true;
                case DisplayItemType.RecurringPayment: return true;
                case DisplayItemType.ScheduledPayment: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Same sign and amount choice as BuildTransferAmountText: em dash plus total for the
        /// creator, plus sign plus base amount otherwise.
        /// </summary>
        public static string BuildScheduledPaymentAmountText(decimal totalAmount, decimal amount, bool isItemCreator)
        {
            if (isItemCreator) { return string.Format("—{0:C2}", totalAmount); }

            return string.Format("+{0:C2}", amount);
        }

        /// <summary>
        /// Prefixes "Scheduled for " to the text from
        /// DateTimeHelper.DateTimeOffsetToLocalShortDateString, not the UTC date-and-time method
        /// the transfer rows use.
        /// </summary>
        public static string BuildScheduledPaymentDateText(DateTimeOffset dateTimeOffset)
        {
            return "Scheduled for " + DateTimeHelper.DateTimeOffsetToLocalShortDateString(dateTimeOffset);
        }

        /// <summary>
        /// Fills a row for a monthly recurring payment. It follows the scheduled-payment flow but
        /// has its own status words, "Starting" date text and recipient-name rule.
        /// </summary>
        public static PaymentItemListViewModel BuildViewModelForRecurringPayment(GetMoneyTransferScheduledPaymentResponse scheduledPayment, MoneyTransferManager moneyTransferManager)
        {
            var model = new PaymentItemListViewModel(scheduledPayment);

            model.Type = DisplayItemType.RecurringPayment;
            model.Status = DetermineRecurringPaymentStatus(scheduledPayment);
            model.IsItemCreator = DetermineRecurringPaymentOwner(scheduledPayment, moneyTransferManager);
            // Unlike the other kinds, the recipient name depends on ownership: the coparent when
            // the user created the payment, otherwise the user's own name.
            model.RecipientFullNameText = model.IsItemCreator ? UserData.CoparentName : UserData.Name;
            model.InitialsText = GetItemCreatorInitials(model.IsItemCreator);
            model.TitleText = BuildTitle(model.Type, model.Status, model.IsItemCreator);
            model.ShowFailureAlert = false;
            model.AmountText = BuildRecurringPaymentAmountText(model._totalAmount, model._amount, model.IsItemCreator);
            model.AmountTextColor = Color.FromHex("#3a3b42");
            model.AmountTextDecoration = TextDecorations.None;
            // Same cast as in the scheduled builder, so a missing _scheduledDateTime throws here.
            model.DateText = BuildRecurringPaymentDateText((DateTimeOffset)model._scheduledDateTime);
            model.ShowFee = model.IsItemCreator;
            if (model.ShowFee)
            {
                if (model._fee.HasValue) { model.FeeText = BuildFeeText(model._fee.Value); }
            }
            model.MessageText = scheduledPayment.Description;
            model.DetailsTitleText = BuildDetailsTitle(model.Type, model.IsItemCreator);

            return model;
        }

        /// <summary>
        /// Same mapping as DetermineScheduledPaymentStatus.
        /// </summary>
        public static DisplayItemStatus DetermineRecurringPaymentStatus(GetMoneyTransferScheduledPaymentResponse primaryItem)
        {
            switch (primaryItem.Status)
            {
                case MoneyTransferScheduledPaymentStatus.Active: return DisplayItemStatus.Scheduled;
                case MoneyTransferScheduledPaymentStatus.Failed: return DisplayItemStatus.Failed;
                case MoneyTransferScheduledPaymentStatus.PaidInFull: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.Stopped: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedByCreator: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedByRecipient: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedForNoFundingSource: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedInitiationFailure: return DisplayItemStatus.Canceled;
                case MoneyTransferScheduledPaymentStatus.StoppedStoredInstrumentClosed: return DisplayItemStatus.Canceled;
                default: return DisplayItemStatus.Unknown;
            }
        }

        /// <summary>
        /// Same funding-source test as the transfer and scheduled-payment owner checks.
        /// </summary>
        public static bool DetermineRecurringPaymentOwner(GetMoneyTransferScheduledPaymentResponse primaryItem, MoneyTransferManager moneyTransferManager)
        {
            var firstFundingSource = moneyTransferManager.FundingSources.Where(X => X.Id == primaryItem.SourceFundingSourceId).Any();

            return firstFundingSource ? true : false;
        }

        /// <summary>
        /// Only Scheduled gets a word, so an active row the user created reads "Recurring monthly
        /// to " plus the coparent name. Canceled or failed rows get an empty prefix and start with
        /// " to ".
        /// </summary>
        public static string BuildRecurringPaymentDisplayTitle(DisplayItemStatus itemStatus, bool isItemCreator)
        {
            var titleStatus = RecurringPaymentStatusToString(itemStatus);

            var to = isItemCreator ? " to " : " from ";

            var coparentName = UserData.CoparentName;

            return titleStatus + to + coparentName;
        }

        public static string RecurringPaymentStatusToString (DisplayItemStatus status)
        {
            switch (status)
            {
                case DisplayItemStatus.Scheduled: return "Recurring monthly";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Same em-dash-total versus plus-amount choice as the transfer and scheduled amount
        /// builders.
        /// </summary>
        public static string BuildRecurringPaymentAmountText(decimal totalAmount, decimal amount, bool isItemCreator)
        {
            if (isItemCreator) { return string.Format("—{0:C2}", totalAmount); }

            return string.Format("+{0:C2}", amount);
        }

        /// <summary>
        /// Prefixes "Starting " to the text from
        /// DateTimeHelper.DateTimeOffsetToLocalShortDateString for the scheduled date.
        /// </summary>
        public static string BuildRecurringPaymentDateText(DateTimeOffset dateTimeOffset)
        {
            return "Starting " + DateTimeHelper.DateTimeOffsetToLocalShortDateString(dateTimeOffset);
        }

        /// <summary>
        /// Fills a row for an open payment request, with an unsigned amount, a fixed colour, no
        /// strikethrough, no fee and Description as the message.
        /// </summary>
        public static PaymentItemListViewModel BuildViewModelForRequest(GetMoneyTransferRequestResponse request, MoneyTransferManager moneyTransferManager)
        {
            var model = new PaymentItemListViewModel(request);

            model.Type = DisplayItemType.Request;
            model.Status = DetermineRequestStatus(request);
            model.IsItemCreator = DetermineRequestOwner(request, moneyTransferManager);
            model.RecipientFullNameText = UserData.CoparentName;
            model.InitialsText = GetItemCreatorInitials(model.IsItemCreator);
            model.TitleText = BuildTitle(model.Type, model.Status, model.IsItemCreator);
            model.AmountText = BuildRequestAmountText(model._amount);
            model.AmountTextColor = Color.FromHex("#3a3b42");
            model.AmountTextDecoration = TextDecorations.None;
            model.DateText = BuildRequestDateText(model.CreatedDateTime);
            model.ShowFee = false;
            model.MessageText = request.Description;
            model.DetailsTitleText = BuildDetailsTitle(model.Type, model.IsItemCreator);

            return model;
        }

        public static DisplayItemStatus DetermineRequestStatus(GetMoneyTransferRequestResponse primaryItem)
        {
            switch (primaryItem.Status)
            {
                case MoneyTransferRequestStatus.Accepted: return DisplayItemStatus.Requested;
                case MoneyTransferRequestStatus.Cancelled: return DisplayItemStatus.Canceled;
                case MoneyTransferRequestStatus.Declined: return DisplayItemStatus.Declined;
                default: return DisplayItemStatus.Unknown;
            }
        }

        /// <summary>
        /// True when the manager's customer id equals DestinationCustomerId; requests have no
        /// funding-source check.
        /// </summary>
        public static bool DetermineRequestOwner(GetMoneyTransferRequestResponse request, MoneyTransferManager moneyTransferManager)
        {
            return moneyTransferManager.Customer.Id == request.DestinationCustomerId;
        }

        /// <summary>
        /// Takes no status: the creator sees "Request to &lt;coparent&gt;" and the other side sees
        /// "Request from &lt;coparent&gt;".
        /// </summary>
        public static string BuildRequestDisplayTitle(bool isItemCreator)
        {
            if (isItemCreator) { return "Request to " + UserData.CoparentName; }

            return "Request from " + UserData.CoparentName;
        }

        public static string BuildRequestAmountText (decimal amount)
        {
            return string.Format("{0:C2}", amount);
        }

        public static string BuildRequestDateText(DateTimeOffset dateTimeOffset)
        {
            return DateTimeHelper.UtcDateTimeOffsetToLocalShortDateAtShortTimeString(dateTimeOffset);
        }

        /// <summary>
        /// Returns the user's own initials for items they created and the coparent's initials
        /// otherwise; both come from the static UserData.
        /// </summary>
        public static string GetItemCreatorInitials (bool isItemCreator)
        {
            if (!isItemCreator) { return UserData.CoparentInitials; }

            return UserData.Initials;
        }

        /// <summary>
        /// Single dispatch point for titles, used by every factory; an unlisted kind gives an empty
        /// title.
        /// </summary>
        public static string BuildTitle(DisplayItemType itemType, DisplayItemStatus itemStatus, bool isItemCreator)
        {
            switch (itemType)
            {
                case DisplayItemType.Transfer: return BuildTransferDisplayTitle(itemStatus, isItemCreator);
                case DisplayItemType.TransferResponse: return BuildTransferResponseDisplayTitle(itemStatus, isItemCreator);
                case DisplayItemType.Request: return BuildRequestDisplayTitle(isItemCreator);
                case DisplayItemType.RequestResponse: return BuildRequestResponseDisplayTitle(itemStatus, isItemCreator);
                case DisplayItemType.ScheduledPayment: return BuildScheduledPaymentDisplayTitle(itemStatus, isItemCreator);
                case DisplayItemType.RecurringPayment: return BuildRecurringPaymentDisplayTitle(itemStatus, isItemCreator);
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The to/from word follows the creator flag; for example, ScheduledPayment with a
        /// non-creator gives "Scheduled payment from". TransferResponse and any unlisted kind give
        /// an empty string.
        /// </summary>
        public static string BuildDetailsTitle(DisplayItemType itemType, bool isItemCreator)
        {
            var to = isItemCreator ? "to" : "from";
            switch (itemType)
            {
                case DisplayItemType.Transfer: return "Payment " + to;
                case DisplayItemType.Request: return "Payment request " + to;
                case DisplayItemType.RequestResponse: return "Payment request " + to;
                case DisplayItemType.ScheduledPayment: return "Scheduled payment " + to;
                case DisplayItemType.RecurringPayment: return "Recurring monthly payments " + to;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Formats the fee for display; for example, 1.5 gives "includes $1.50 fee" under an en-US
        /// culture.
        /// </summary>
        public static string BuildFeeText (decimal fee)
        {
            return string.Format("includes {0:C2} fee", fee);
        }
    }
}
