// Stand-in for the app's backend API (not in this repository): money transfers between the co-parents.
// Customers (identity check on the data given), funding sources added through the bank-linking pages
// (StaticFiles/*.html, a plain form here) and verified by micro-deposits, transfers, payment requests,
// scheduled payments, fees and notifications, all as created. No money moves: transfers stay pending.
using System;
using System.Collections.Generic;
using System.Linq;
using ALRITRA.Core.DTO.Dwolla.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.Models.Notify;
using ALRITRA.Core.ThirdParty.Dwolla;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public class FundingRec { public GetMoneyTransferFundingSourceResponse F; public int UserId; public decimal Micro1, Micro2; }

    public partial class Store
    {
        public Dictionary<int, GetMoneyTransferCustomerResponse> Customers = new Dictionary<int, GetMoneyTransferCustomerResponse>();   // by user id
        public Dictionary<int, FundingRec> FundingSources = new Dictionary<int, FundingRec>();
        public Dictionary<int, GetMoneyTransferResponse> Transfers = new Dictionary<int, GetMoneyTransferResponse>();
        public Dictionary<int, GetMoneyTransferRequestResponse> TransferRequests = new Dictionary<int, GetMoneyTransferRequestResponse>();
        public Dictionary<int, GetMoneyTransferScheduledPaymentResponse> ScheduledPayments = new Dictionary<int, GetMoneyTransferScheduledPaymentResponse>();
        public List<(int userId, int? requestId, GetMoneyTransferNotificationLogResponse log)> Notifications = new List<(int, int?, GetMoneyTransferNotificationLogResponse)>();
        public Dictionary<int, DateTimeOffset> TransfersSeen = new Dictionary<int, DateTimeOffset>();
        public List<GetMoneyTransferCustomerDocumentResponse> CustomerDocuments = new List<GetMoneyTransferCustomerDocumentResponse>();

        /// <summary>Fees by subscription tier (tier 0 = no subscription).</summary>
        public static readonly MoneyTransferFees Fees = new MoneyTransferFees
        {
            Tier0 = new MoneyTransferFee { FlatFee = 2.99m, FirstTransferFlatFee = 0m, FeePercentage = 0m },
            Tier1 = new MoneyTransferFee { FlatFee = 0.99m, FirstTransferFlatFee = 0m, FeePercentage = 0m },
            Tier2 = new MoneyTransferFee { FlatFee = 0m, FirstTransferFlatFee = 0m, FeePercentage = 0m },
        };

        public GetMoneyTransferCustomerResponse CustomerOf(User u) => u == null ? null : Customers.TryGetValue(u.Id, out var c) ? c : null;

        public IEnumerable<FundingRec> FundingOf(User u) => FundingSources.Values.Where(f => f.UserId == u.Id && !f.F.Removed);

        public bool IsMine(User u, int fundingSourceId) => FundingSources.TryGetValue(fundingSourceId, out var f) && f.UserId == u.Id && !f.F.Removed;

        public IEnumerable<int> FundingIdsOf(User u) => FundingSources.Values.Where(f => f.UserId == u.Id).Select(f => f.F.Id);

        /// <summary>Checks the two micro-deposit amounts (either order); three wrong tries fail the account. Null when verified.</summary>
        public (string error, VerifyFundingSourceMicroDepositError code) VerifyMicroDeposits(User u, FundingRec rec, decimal amount1, decimal amount2)
        {
            var f = rec.F;
            if (f.Status == MoneyTransferFundingSourceStatus.Verified) return (null, default);
            if ((f.MicroDepositVerifyAttempts ?? 0) >= 3) return ("Too many attempts.", VerifyFundingSourceMicroDepositError.NumberOfTries);
            f.MicroDepositVerifyAttempts = (f.MicroDepositVerifyAttempts ?? 0) + 1;
            if (!new[] { amount1, amount2 }.OrderBy(x => x).SequenceEqual(new[] { rec.Micro1, rec.Micro2 }.OrderBy(x => x)))
            {
                f.MicroDepositStatus = f.MicroDepositVerifyAttempts >= 3 ? MoneyTransferMicroDepositStatus.Failed : MoneyTransferMicroDepositStatus.Verify;
                return f.MicroDepositVerifyAttempts >= 3 ? ("The amounts do not match; no tries are left.", VerifyFundingSourceMicroDepositError.NumberOfTries)
                                                         : ("The amounts do not match.", VerifyFundingSourceMicroDepositError.ServerError);
            }
            f.Status = MoneyTransferFundingSourceStatus.Verified;
            f.MicroDepositStatus = MoneyTransferMicroDepositStatus.Processed;
            f.AVStatus = null;
            if (!FundingOf(u).Any(x => x.F.DefaultDestination)) f.DefaultDestination = true;
            return (null, default);
        }
    }

    public static class MoneyTransferRoutes
    {
        public static void Map(Routes r)
        {
            MapBankLinkPages(r);

            r.Get("/api/MoneyTransfer/GetCustomer", q =>
            {
                var c = q.S.CustomerOf(q.User);
                if (c == null) return Res.Ok<GetMoneyTransferCustomerResponse, GetCustomerError>(null);   // no payments account yet: the app shows its welcome
                c.LatestDocument = q.S.CustomerDocuments.LastOrDefault(d => d.MoneyTransferCustomerId == c.Id);
                c.Balance = new GetBalanceResponse { CurrentBalance = new Money { Value = 0m, Currency = "USD" } };
                c.CanMakePayments = c.Verified && q.S.FundingOf(q.User).Any(f => f.F.Status == MoneyTransferFundingSourceStatus.Verified);
                return Res.Ok<GetMoneyTransferCustomerResponse, GetCustomerError>(c);
            });
            r.Post("/api/MoneyTransfer/CreateAndVerifyCustomerForApproval", q =>
            {
                var b = q.Body<CreateCustomerRequest>();
                if (q.S.CustomerOf(q.User) != null) return Res.Fail<MoneyTransferIdResponse, CreateAndVerifyCustomerError>(CreateAndVerifyCustomerError.CustomerExists, "A payments account already exists.");
                var c = new GetMoneyTransferCustomerResponse
                {
                    Id = q.S.NextId(), UserId = q.User.Id, ExternalId = "cus_" + Store.NewToken(9), CorrelationId = b.CorrelationId, CreatedWhen = q.S.Now
                };
                Verify(c, b.FirstName, b.LastName, b.Email, b.DateOfBirth, b.Address1, b.City, b.State, b.PostalCode, b.Ssn);
                q.S.Customers[q.User.Id] = c;
                return Res.Ok<MoneyTransferIdResponse, CreateAndVerifyCustomerError>(new MoneyTransferIdResponse { Id = c.Id, ExternalId = c.ExternalId });
            });
            r.Post("/api/MoneyTransfer/RetryCustomer", q =>
            {
                var b = q.Body<MoneyTransferCustomerRetryRequest>();
                var c = q.S.CustomerOf(q.User);
                if (c == null || c.Id != b.MoneyTransferCustomerId) return Res.V2Fail<RetryCustomerResult, RetryCustomerError>(RetryCustomerError.CustomerNotFound, "Unknown payments account.");
                var x = b.ExternalRequest ?? new RetryCustomerRequest();
                Verify(c, x.FirstName, x.LastName, x.Email, x.DateOfBirth, x.Address1, x.City, x.State, x.PostalCode, x.Ssn);
                return Res.V2<RetryCustomerResult>(v => v.Value = c.Status ?? MoneyTransferCustomerStatus.None);
            });
            r.Post("/api/MoneyTransfer/UploadDocument", q =>
            {
                var c = q.S.CustomerOf(q.User);
                if (c == null || q.FileBytes == null) return Res.V2Fail<UploadDocumentResult, UploadDocumentError>(default, "A payments account and a file are required.");
                var typeName = q.Q("DocumentType") ?? q.H("DocumentType") ?? "Other";
                var d = new GetMoneyTransferCustomerDocumentResponse
                {
                    Id = q.S.NextId(), MoneyTransferCustomerId = c.Id, ExternalId = "doc_" + Store.NewToken(9), FileName = q.FileName,
                    Type = Enum.TryParse<MoneyTransferDocumentType>(typeName, true, out var t) ? t : MoneyTransferDocumentType.Other,
                    Status = MoneyTransferDocumentStatus.Pending, CreatedWhen = q.S.Now
                };
                q.S.CustomerDocuments.Add(d);
                q.S.Blobs["documents/" + d.ExternalId] = q.FileBytes;
                return Res.V2<UploadDocumentResult>(v => v.Value = d.Status);
            });
            r.Get("/api/MoneyTransfer/GetLatestCustomerDocument", q =>
            {
                var c = q.S.CustomerOf(q.User);
                var d = c == null ? null : q.S.CustomerDocuments.LastOrDefault(x => x.MoneyTransferCustomerId == c.Id);
                return d == null ? Res.V2Fail<GetMoneyTransferCustomerDocumentResult, GetMoneyTransferCustomerDocumentError>(default, "No document was uploaded.")
                                 : Res.V2<GetMoneyTransferCustomerDocumentResult>(v => v.Value = d);
            });
            r.Post("/api/MoneyTransfer/UpdateExpressIntroLastViewed", q =>
            {
                var c = q.S.CustomerOf(q.User);
                if (c == null) return Res.V2Fail<UpdateCustomerExpressPayIntroLastViewedResponse, UpdateCustomerExpressPayIntroLastViewedError>(default, "No payments account exists yet.");
                c.ExpressPayIntroLastViewed = q.S.Now;
                return Res.V2<UpdateCustomerExpressPayIntroLastViewedResponse>(v => v.Value = true);
            });
            r.Get("/api/MoneyTransfer/GetCoparentAccountState", q =>
            {
                var co = q.S.Coparent(q.User);
                if (co == null) return Res.V2Fail<GetCoparentAccountStateResult, GetCoparentStateError>(default, "The account is not matched with a co-parent.");
                var c = q.S.CustomerOf(co);
                var fs = q.S.FundingOf(co).ToList();
                return Res.V2<GetCoparentAccountStateResult>(v => v.Value = new GetCoparentAccountStateResponse
                {
                    HasVerifiedCustomer = c?.Verified == true, Status = c?.Status, Verified = c?.Verified == true,
                    HasValidFundingSource = fs.Any(f => f.F.Status != MoneyTransferFundingSourceStatus.Invalid),
                    HasVerifiedFundingSource = fs.Any(f => f.F.Status == MoneyTransferFundingSourceStatus.Verified), HasNegativeBalance = false
                });
            });
            r.Get("/api/MoneyTransfer/GetBalance", q => Res.V2<GetBalanceResult>(v => v.Value = new GetBalanceResponse { CurrentBalance = new Money { Value = 0m, Currency = "USD" } }));
            r.Get("/api/MoneyTransfer/GetTransferFees", q => Res.V2<GetTransferFeesResult>(v => v.Value = Store.Fees));
            r.Get("/api/MoneyTransfer/GetPaymentTotal", q =>
            {
                var amount = decimal.TryParse(q.Q("transfer"), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var a) ? a : 0m;
                if (amount <= 0) return Res.Fail<GetPaymentTotalResponse, GetPaymentTotalError>(default, "The amount must be more than zero.");
                var fee = FeeFor(q);
                var first = !q.S.Transfers.Values.Any(t => q.S.IsMine(q.User, t.SourceFundingSourceId));
                var flat = first ? fee.FirstTransferFlatFee : fee.FlatFee;
                var pct = Math.Round(amount * fee.FeePercentage / 100m, 2);
                return Res.Ok<GetPaymentTotalResponse, GetPaymentTotalError>(new GetPaymentTotalResponse
                {
                    FlatFee = fee.FlatFee, OneTimeFee = first ? fee.FirstTransferFlatFee : 0m, FeePercentageAmount = pct, FeeAmount = flat + pct,
                    TotalAmount = amount + flat + pct, FeeType = flat + pct == 0 ? MoneyTransferFeeType.FREE : MoneyTransferFeeType.STANDARD
                });
            });

            // ---- funding sources ----
            r.Get("/api/MoneyTransfer/GetFundingSources", q =>
            {
                var list = q.S.FundingOf(q.User).Select(f => f.F).ToList();
                foreach (var f in list) f.SetTierDependentProperties(q.User.Tier);
                return Res.Ok<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError>(list);
            });
            r.Get("/api/MoneyTransfer/GetFundingSourceDependencies", q =>
            {
                var id = q.QInt("fundingSourceId");
                if (!q.S.IsMine(q.User, id)) throw ApiError.NotFound("funding source");
                return Res.Ok<GetFundingSourceDependenciesResponse, GetFundingSourceDependenciesError>(new GetFundingSourceDependenciesResponse
                {
                    PendingTransferRequests = q.S.TransferRequests.Values.Where(x => x.DestinationFundingSourceId == id && x.Status == MoneyTransferRequestStatus.Requested).ToList(),
                    PendingScheduledPayments = q.S.ScheduledPayments.Values.Where(x => x.SourceFundingSourceId == id && x.Status == MoneyTransferScheduledPaymentStatus.Enabled).ToList(),
                    PendingTransfers = q.S.Transfers.Values.Where(x => (x.SourceFundingSourceId == id || x.DestinationFundingSourceId == id) && x.Status == MoneyTransferStatus.Pending).ToList()
                });
            });
            r.Post("/api/MoneyTransfer/RemoveFundingSource", q =>
            {
                var b = q.Body<RemoveFundingSourceAndUpdateDependenciesRequest>();
                var id = b.FundingSourceId?.Id ?? 0;
                if (!q.S.IsMine(q.User, id)) return Res.V2Fail<RemoveFundingSourceResult, RemoveFundigSourceError>(RemoveFundigSourceError.UnableToProcessRequest, "Unknown funding source.");
                var dep = b.DependenciesRequest ?? new UpdateFundingSourceDependenciesRequest { Action = MoneyTransferFundingSourceDependenciesAction.Cancel };
                var move = dep.Action == MoneyTransferFundingSourceDependenciesAction.AssignToDifferentAccount && dep.NewFundingSourceId != null;
                if (move && (!q.S.IsMine(q.User, dep.NewFundingSourceId.Value) || dep.NewFundingSourceId == id))
                    return Res.V2Fail<RemoveFundingSourceResult, RemoveFundigSourceError>(RemoveFundigSourceError.UnableToProcessRequest, "The new funding source is not valid.");
                foreach (var x in q.S.TransferRequests.Values.Where(x => x.DestinationFundingSourceId == id && x.Status == MoneyTransferRequestStatus.Requested))
                    if (move) x.DestinationFundingSourceId = dep.NewFundingSourceId.Value; else { x.Status = MoneyTransferRequestStatus.Canceled; x.LastUpdatedWhen = q.S.Now; }
                foreach (var x in q.S.ScheduledPayments.Values.Where(x => x.SourceFundingSourceId == id && x.Status == MoneyTransferScheduledPaymentStatus.Enabled))
                    if (move) x.SourceFundingSourceId = dep.NewFundingSourceId.Value; else { x.Status = MoneyTransferScheduledPaymentStatus.Canceled; x.LastUpdatedWhen = q.S.Now; }
                var f = q.S.FundingSources[id].F;
                f.Removed = true;
                f.RemovedFromThirdPartySystem = true;
                if (f.DefaultDestination)
                {
                    f.DefaultDestination = false;
                    var next = q.S.FundingOf(q.User).FirstOrDefault(x => x.F.Status == MoneyTransferFundingSourceStatus.Verified);
                    if (next != null) next.F.DefaultDestination = true;
                }
                return Res.V2<RemoveFundingSourceResult>(v => v.Value = true);
            });
            r.Post("/api/MoneyTransfer/UpdateDefaultDestinationFundingSource", q =>
            {
                var b = q.Body<UpdateDefaultDestinationFundingSourceRequest>();
                if (!q.S.IsMine(q.User, b.Id) || q.S.FundingSources[b.Id].F.Status != MoneyTransferFundingSourceStatus.Verified)
                    return Res.V2Fail<UpdateDefaultDestinationFundingSourceResult, UpdateDefaultDestinationFundingSourceError>(default, "Only a verified account can receive payments.");
                foreach (var f in q.S.FundingOf(q.User)) f.F.DefaultDestination = f.F.Id == b.Id;
                return Res.V2<UpdateDefaultDestinationFundingSourceResult>(v => v.Value = true);
            });
            r.Post("/api/MoneyTransfer/VerifyMicroDeposit", q =>
            {
                var b = q.Body<VerifyMicroDepositRequest>();
                if (!q.S.IsMine(q.User, b.Id)) return Res.V2Fail<VerifyFundingSourceMicroDepositResult, VerifyFundingSourceMicroDepositError>(default, "Unknown funding source.");
                var (error, code) = q.S.VerifyMicroDeposits(q.User, q.S.FundingSources[b.Id], b.Amount1, b.Amount2);
                return error != null ? Res.V2Fail<VerifyFundingSourceMicroDepositResult, VerifyFundingSourceMicroDepositError>(code, error)
                                     : Res.V2<VerifyFundingSourceMicroDepositResult>(v => v.Value = q.S.FundingSources[b.Id].F);
            });
            foreach (var name in new[] { "GetLinkToken", "GetLinkTokenForExpressPay", "GetLinkTokenForUpdateMode", "GetLinkTokenForVerifyMicrodeposits" })
                r.Get("/api/MoneyTransfer/" + name, q =>
                {
                    if (q.S.CustomerOf(q.User) == null) return Res.Fail<GetLinkTokenResponse, GetLinkTokenError>(default, "No payments account exists yet.");
                    var fs = q.QIntN("fundingSourceId");
                    if (fs != null && !q.S.IsMine(q.User, fs.Value)) throw ApiError.NotFound("funding source");
                    return Res.Ok<GetLinkTokenResponse, GetLinkTokenError>(new GetLinkTokenResponse { LinkToken = LinkToken(q) });
                });
            r.Get("/api/MoneyTransfer/GetIavToken", q =>
            {
                if (q.S.CustomerOf(q.User) == null) return Res.Fail<GetIavTokenResponse, GetIavTokenError>(default, "No payments account exists yet.");
                return Res.Ok<GetIavTokenResponse, GetIavTokenError>(new GetIavTokenResponse { TokenResponse = new IavTokenResponse { Token = LinkToken(q) }, Env = "stand-in" });
            });

            // ---- transfers, requests, scheduled payments ----
            r.Post("/api/MoneyTransfer/CreateTransfer", q =>
            {
                var b = q.Body<CreateMoneyTransferRequest>();
                var error = CheckPayment(q, b.Amount, b.SourceFundingSourceId, out var co);
                // The app names no destination: the co-parent's default account receives it.
                var destId = b.DestinationFundingSourceId != 0 || error != null ? b.DestinationFundingSourceId : q.S.FundingOf(co).FirstOrDefault(f => f.F.DefaultDestination)?.F.Id ?? 0;
                var dest = error == null && q.S.FundingSources.TryGetValue(destId, out var d) && d.UserId == co.Id && !d.F.Removed
                           && d.F.Status == MoneyTransferFundingSourceStatus.Verified ? d : null;
                if (error == null && dest == null) error = "Your co-parent has no verified account to receive this payment.";
                if (error != null) return Res.Fail<MoneyTransferIdResponse, CreateTransferError>(CreateTransferError.BASE_VALIDATION_FAILED, error);
                if (b.Key != null && q.S.Transfers.Values.FirstOrDefault(t => t.CorrelationId == b.Key.ToString()) is GetMoneyTransferResponse same)
                    return Res.Ok<MoneyTransferIdResponse, CreateTransferError>(new MoneyTransferIdResponse { Id = same.Id, ExternalId = same.ExternalId });
                if (b.MoneyTransferRequestId != null)
                {
                    var req = q.S.TransferRequests.TryGetValue(b.MoneyTransferRequestId.Value, out var rq) && rq.CaseID == q.User.CaseId ? rq : null;
                    if (req == null || req.Status != MoneyTransferRequestStatus.Requested || req.SourceCustomerId != q.S.CustomerOf(q.User).Id)
                        return Res.Fail<MoneyTransferIdResponse, CreateTransferError>(CreateTransferError.BASE_VALIDATION_FAILED, "The payment request is no longer open.");
                }
                var t = NewTransfer(q, b.Amount, b.Fee, b.SourceFundingSourceId, dest.F.Id, b.MoneyTransferRequestId, b.MoneyTransferScheduledPaymentId, b.Description, b.ClearingType ?? MoneyTransferClearingType.Standard);
                if (b.Key != null) t.CorrelationId = b.Key.ToString();
                if (b.MoneyTransferRequestId != null) Accept(q, q.S.TransferRequests[b.MoneyTransferRequestId.Value]);
                return Res.Ok<MoneyTransferIdResponse, CreateTransferError>(new MoneyTransferIdResponse { Id = t.Id, ExternalId = t.ExternalId });
            });
            r.Get("/api/MoneyTransfer/GetTransfers", q =>
            {
                var mine = q.S.FundingIdsOf(q.User).ToHashSet();
                q.S.TransfersSeen[q.User.Id] = q.S.Now;
                return Res.Ok<List<GetMoneyTransferResponse>, GetTransfersError>(q.S.Transfers.Values
                    .Where(t => t.CaseID == q.User.CaseId && (mine.Contains(t.SourceFundingSourceId) || mine.Contains(t.DestinationFundingSourceId)) && t.DestinationFundingSourceId != 0)
                    .OrderByDescending(t => t.CreatedWhen).ToList());
            });
            r.Get("/api/MoneyTransfer/GetWalletTransfers", q =>
            {
                var mine = q.S.FundingIdsOf(q.User).ToHashSet();
                return Res.Ok<List<GetMoneyTransferResponse>, GetTransfersToWalletError>(q.S.Transfers.Values
                    .Where(t => mine.Contains(t.SourceFundingSourceId) && t.DestinationFundingSourceId == 0).OrderByDescending(t => t.CreatedWhen).ToList());
            });
            r.Post("/api/MoneyTransfer/CreateTransferToWallet", q =>
                Res.Fail<Money, CreateTransferToWalletError>(default, "There is no negative balance to pay."));
            r.Get("/api/MoneyTransfer/GetNewTransferCount", q =>
            {
                var mine = q.S.FundingIdsOf(q.User).ToHashSet();
                var seen = q.S.TransfersSeen.TryGetValue(q.User.Id, out var s) ? s : DateTimeOffset.MinValue;
                var c = q.S.CustomerOf(q.User);
                var count = q.S.Transfers.Values.Count(t => mine.Contains(t.DestinationFundingSourceId) && t.CreatedWhen > seen)
                          + q.S.TransferRequests.Values.Count(x => c != null && x.SourceCustomerId == c.Id && x.ViewedWhen == null && x.Status == MoneyTransferRequestStatus.Requested);
                return Res.V2<GetNewTransferCountResponse>(v => v.Value = count);
            });
            r.Post("/api/MoneyTransfer/CreateTransferRequest", q =>
            {
                var b = q.Body<CreateMoneyTransferRequestRequest>();
                var me = q.S.CustomerOf(q.User);
                var co = q.S.CustomerOf(q.S.Coparent(q.User));
                if (me == null || !me.Verified || co == null) return Res.V2Fail<CreateTransferRequestResult, CreateTransferRequestError>(CreateTransferRequestError.TransferFailed, "Both parents need a verified payments account.");
                if (b.Amount <= 0) return Res.V2Fail<CreateTransferRequestResult, CreateTransferRequestError>(CreateTransferRequestError.TransferFailed, "The amount must be more than zero.");
                if (!q.S.IsMine(q.User, b.DestinationFundingSourceId) || q.S.FundingSources[b.DestinationFundingSourceId].F.Status != MoneyTransferFundingSourceStatus.Verified)
                    return Res.V2Fail<CreateTransferRequestResult, CreateTransferRequestError>(CreateTransferRequestError.TransferFailed, "Choose a verified account to receive the payment.");
                if ((b.Description ?? "").Length > 400) return Res.V2Fail<CreateTransferRequestResult, CreateTransferRequestError>(CreateTransferRequestError.TransferFailed, "The description is too long.");
                var x = new GetMoneyTransferRequestResponse
                {
                    Id = q.S.NextId(), Amount = b.Amount, SourceCustomerId = co.Id, DestinationCustomerId = me.Id, DestinationFundingSourceId = b.DestinationFundingSourceId,
                    Status = MoneyTransferRequestStatus.Requested, Description = b.Description, CaseID = q.User.CaseId.Value, CreatedWhen = q.S.Now
                };
                q.S.TransferRequests[x.Id] = x;
                q.S.SendEmail(q.S.Coparent(q.User).Email, $"{q.User.FullName} requests a payment of {b.Amount:0.00}.");
                return Res.V2<CreateTransferRequestResult>(v => v.Value = x.Id);
            });
            r.Get("/api/MoneyTransfer/GetTransferRequests", q =>
            {
                var c = q.S.CustomerOf(q.User);
                return Res.Ok<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError>(c == null ? new List<GetMoneyTransferRequestResponse>()
                    : q.S.TransferRequests.Values.Where(x => x.SourceCustomerId == c.Id || x.DestinationCustomerId == c.Id).OrderByDescending(x => x.CreatedWhen).ToList());
            });
            r.Post("/api/MoneyTransfer/UpdateTransferRequest", q =>
            {
                var b = q.Body<UpdateMoneyTransferRequestRequest>();
                var x = RequestOf(q, b.Id);
                var me = q.S.CustomerOf(q.User);
                // The requester cancels; the one asked to pay declines.
                var allowed = (b.Status == MoneyTransferRequestStatus.Canceled && x.DestinationCustomerId == me.Id)
                           || (b.Status == MoneyTransferRequestStatus.Declined && x.SourceCustomerId == me.Id);
                if (!allowed || x.Status != MoneyTransferRequestStatus.Requested)
                    return Res.V2Fail<UpdateTransferRequestResult, UpdateTransferRequestError>(default, "The request can't be changed that way.");
                x.Status = b.Status;
                x.Notes = b.Notes;
                x.LastUpdatedWhen = q.S.Now;
                return Res.V2<UpdateTransferRequestResult>(v => v.Value = x.Id);
            });
            r.Get("/api/MoneyTransfer/UpdateTransferRequestViewed", q =>
            {
                var x = RequestOf(q, q.QInt("requestId"));
                if (x.SourceCustomerId == q.S.CustomerOf(q.User).Id && x.ViewedWhen == null) x.ViewedWhen = q.S.Now;
                return Res.V2<UpdateTransferRequestViewedResult>(v => v.Value = x.Id);
            });
            r.Post("/api/MoneyTransfer/CreateScheduledPayment", q =>
            {
                var b = q.Body<CreateMoneyTransferScheduledPaymentRequest>();
                var error = CheckPayment(q, b.Amount, b.SourceFundingSourceId, out var co);
                var coCustomer = q.S.CustomerOf(co);
                if (error == null && (coCustomer == null || !q.S.FundingOf(co).Any(f => f.F.Status == MoneyTransferFundingSourceStatus.Verified)))
                    error = "Your co-parent has no verified account to receive payments.";
                if (error == null && b.ScheduledWhen.UtcDateTime.Date < q.S.Now.Date) error = "The date must not be in the past.";
                if (error != null) return Res.Fail<int, CreateScheduledPaymentError>(CreateScheduledPaymentError.BASE_VALIDATION_FAILED, error);
                var p = new GetMoneyTransferScheduledPaymentResponse
                {
                    Id = q.S.NextId(), Amount = b.Amount, Fee = b.Fee, FeeType = b.FeeType, SourceCustomerId = q.S.CustomerOf(q.User).Id, SourceFundingSourceId = b.SourceFundingSourceId,
                    DestinationCustomerId = coCustomer.Id, MoneyTransferRequestId = b.MoneyTransferRequestId, CaseID = q.User.CaseId.Value, Description = b.Description,
                    Status = MoneyTransferScheduledPaymentStatus.Enabled, Repeat = b.Repeat, ScheduledWhen = b.ScheduledWhen, CreatedWhen = q.S.Now,
                    ClearingType = b.ClearingType ?? MoneyTransferClearingType.Standard
                };
                q.S.ScheduledPayments[p.Id] = p;
                if (b.MoneyTransferRequestId != null && q.S.TransferRequests.TryGetValue(b.MoneyTransferRequestId.Value, out var paid)) Accept(q, paid);
                return Res.Ok<int, CreateScheduledPaymentError>(p.Id);
            });
            r.Get("/api/MoneyTransfer/GetScheduledPayments", q =>
            {
                var c = q.S.CustomerOf(q.User);
                return Res.Ok<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError>(c == null ? new List<GetMoneyTransferScheduledPaymentResponse>()
                    : q.S.ScheduledPayments.Values.Where(p => p.SourceCustomerId == c.Id || p.DestinationCustomerId == c.Id).OrderBy(p => p.ScheduledWhen).ToList());
            });
            r.Post("/api/MoneyTransfer/UpdateScheduledPaymentStatus", q =>
            {
                var b = q.Body<UpdateMoneyTransferScheduledPaymentStatus>();
                var c = q.S.CustomerOf(q.User);
                if (c == null || !q.S.ScheduledPayments.TryGetValue(b.Id, out var p) || p.SourceCustomerId != c.Id)
                    return Res.Fail<int, UpdateScheduledPaymentStatusError>(default, "Unknown scheduled payment.");
                if (p.Status == MoneyTransferScheduledPaymentStatus.Canceled) return Res.Fail<int, UpdateScheduledPaymentStatusError>(default, "The payment was cancelled.");
                p.Status = b.Status;
                p.LastUpdatedWhen = q.S.Now;
                return Res.Ok<int, UpdateScheduledPaymentStatusError>(p.Id);
            });

            // ---- notifications to the co-parent ----
            r.Get("/api/MoneyTransfer/NotifyCoparentNotVerified", q => Notify(q, null, NotifyEventType.MoneyTransferCoParentNotVerified,
                $"{q.User.FullName} would like to send you payments; please finish setting up your payments account."));
            r.Get("/api/MoneyTransfer/NotifyCoparentRequest", q =>
            {
                var x = RequestOf(q, q.QInt("requestId"));
                return Notify(q, x.Id, NotifyEventType.MoneyTransferCoParentNotVerified, $"Reminder: {q.User.FullName} requested {x.Amount:0.00}.");
            });
            r.Get("/api/MoneyTransfer/GetCoparentNotifyLastSent", q => LastNotification(q, null));
            r.Get("/api/MoneyTransfer/GetRequestReminderLastSent", q => LastNotification(q, q.QInt("requestId")));
        }

        static MoneyTransferFee FeeFor(Req q) => q.User.Tier >= 2 ? Store.Fees.Tier2 : q.User.Tier == 1 ? Store.Fees.Tier1 : Store.Fees.Tier0;

        static void Verify(GetMoneyTransferCustomerResponse c, string first, string last, string email, DateTime? dob, string address, string city, string state, string postal, string ssn)
        {
            var complete = new[] { first, last, email, address, city, state, postal }.All(s => !string.IsNullOrWhiteSpace(s)) && dob != null;
            var adult = dob != null && dob.Value.AddYears(18) <= DateTime.UtcNow.Date;
            var ssnOk = !string.IsNullOrEmpty(ssn) && ssn.Count(char.IsDigit) is 4 or 9;
            if (complete && adult && ssnOk) { c.Status = MoneyTransferCustomerStatus.Active; c.VerificationStatus = MoneyTransferCustomerVerificationStatus.Verified; }
            else if (c.Status == MoneyTransferCustomerStatus.Retry) { c.Status = MoneyTransferCustomerStatus.Document; c.VerificationStatus = MoneyTransferCustomerVerificationStatus.PendingIdentityReview; }
            else { c.Status = MoneyTransferCustomerStatus.Retry; c.VerificationStatus = MoneyTransferCustomerVerificationStatus.Unverified; }
        }

        static string CheckPayment(Req q, decimal amount, int sourceId, out User co)
        {
            co = q.S.Coparent(q.User);
            var me = q.S.CustomerOf(q.User);
            if (co == null) return "The account is not matched with a co-parent.";
            if (me == null || !me.Verified) return "Your payments account is not verified.";
            if (amount <= 0) return "The amount must be more than zero.";
            if (!q.S.IsMine(q.User, sourceId) || q.S.FundingSources[sourceId].F.Status != MoneyTransferFundingSourceStatus.Verified)
                return "Choose a verified account to pay from.";
            var c = q.S.CustomerOf(co);
            if (c == null || !c.Verified) return "Your co-parent's payments account is not verified.";
            return null;
        }

        static GetMoneyTransferResponse NewTransfer(Req q, decimal amount, decimal fee, int source, int dest, int? requestId, int? scheduledId, string description, MoneyTransferClearingType clearing)
        {
            var t = new GetMoneyTransferResponse
            {
                Id = q.S.NextId(), ExternalId = "tr_" + Store.NewToken(9), CorrelationId = Guid.NewGuid().ToString(), Status = MoneyTransferStatus.Pending,
                Amount = amount, Fee = fee, SourceFundingSourceId = source, DestinationFundingSourceId = dest, MoneyTransferRequestId = requestId,
                MoneyTransferScheduledPaymentId = scheduledId, CaseID = q.User.CaseId.Value, Description = description, ClearingType = clearing,
                CreatedWhen = q.S.Now, ExternalCreatedWhen = q.S.Now
            };
            q.S.Transfers[t.Id] = t;
            return t;
        }

        /// <summary>A request that a payment pays is no longer open.</summary>
        static void Accept(Req q, GetMoneyTransferRequestResponse request)
        {
            request.Status = MoneyTransferRequestStatus.Accepted;
            request.LastUpdatedWhen = q.S.Now;
        }

        static GetMoneyTransferRequestResponse RequestOf(Req q, int id)
        {
            var c = q.S.CustomerOf(q.User);
            return c != null && q.S.TransferRequests.TryGetValue(id, out var x) && (x.SourceCustomerId == c.Id || x.DestinationCustomerId == c.Id)
                ? x : throw ApiError.NotFound("payment request");
        }

        static GetMoneyTransferNotificationLogResult Notify(Req q, int? requestId, NotifyEventType type, string text)
        {
            var co = q.S.Coparent(q.User);
            if (co == null) return Res.V2Fail<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(default, "The account is not matched with a co-parent.");
            var last = q.S.Notifications.LastOrDefault(n => n.userId == q.User.Id && n.requestId == requestId).log;
            if (last != null && last.SentWhen > q.S.Now.AddHours(-24))
                return Res.V2Fail<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(default, "A reminder was already sent in the last 24 hours.");
            q.S.SendEmail(co.Email, text);
            var log = new GetMoneyTransferNotificationLogResponse { Id = q.S.NextId(), IntiatedByUserId = q.User.Id, Type = type, CreatedWhen = q.S.Now, SentWhen = q.S.Now };
            q.S.Notifications.Add((q.User.Id, requestId, log));
            return Res.V2<GetMoneyTransferNotificationLogResult>(v => v.Value = log);
        }

        static GetMoneyTransferNotificationLogResult LastNotification(Req q, int? requestId)
        {
            var log = q.S.Notifications.LastOrDefault(n => n.userId == q.User.Id && n.requestId == requestId).log;
            return log == null ? Res.V2Fail<GetMoneyTransferNotificationLogResult, GetNotificationLogError>(default, "Nothing was sent yet.")
                               : Res.V2<GetMoneyTransferNotificationLogResult>(v => v.Value = log);
        }

        static string LinkToken(Req q)
        {
            var token = "link-" + Store.NewToken(18);
            q.S.LinkTokens[token] = q.User.Id;
            return token;
        }

        /// <summary>The bank-linking pages the app opens in the browser or a web view ({ApiBaseUrl}/StaticFiles/{page}.html?a=AuthToken...),
        /// a plain form each: iav/piav link an account (piav with u= relinks that account), which is then verified by two
        /// micro-deposits (their amounts go to the user's e-mail as a bank statement would show them); vmd takes those two
        /// amounts for the account i=; rv reconnects the account i=.</summary>
        static void MapBankLinkPages(Routes r)
        {
            var s = r.S;
            r.App.MapGet("/StaticFiles/{page}.html", (HttpContext ctx, string page) =>
            {
                var action = System.Net.WebUtility.HtmlEncode($"/StaticFiles/{page}{ctx.Request.QueryString}");
                var fields = page switch
                {
                    "vmd" => "<h3>Verify your bank account</h3><input name=\"amount1\" placeholder=\"First deposit (0.00)\"/><input name=\"amount2\" placeholder=\"Second deposit (0.00)\"/><button type=\"submit\">Verify</button>",
                    "rv" => "<h3>Reconnect your bank account</h3><button type=\"submit\">Reconnect</button>",
                    _ => "<h3>Link a bank account</h3><input name=\"accountHolder\" placeholder=\"Account holder\"/><input name=\"bankName\" placeholder=\"Bank\"/>" +
                         "<input name=\"name\" placeholder=\"Account nickname\"/><select name=\"type\"><option>Checking</option><option>Savings</option></select><button type=\"submit\">Link</button>"
                };
                return Results.Content($"<!DOCTYPE html><html><body><form method=\"post\" action=\"{action}\">{fields}</form></body></html>", "text/html");
            });
            r.App.MapPost("/StaticFiles/{page}", async (HttpContext ctx, string page) =>
            {
                var form = await ctx.Request.ReadFormAsync();
                lock (s)
                {
                    var u = s.UserByAuthToken(ctx.Request.Query["a"].ToString());
                    if (u == null) return Results.StatusCode(401);
                    var c = s.CustomerOf(u);
                    if (c == null) return Results.BadRequest("No payments account exists yet.");
                    var id = int.TryParse(ctx.Request.Query[page == "piav" ? "u" : "i"].ToString(), out var i) ? i : (int?)null;
                    if (page is "vmd" or "rv" && (id == null || !s.IsMine(u, id.Value))) return Results.NotFound("Unknown bank account.");
                    if (page == "vmd")
                    {
                        var amounts = new[] { "amount1", "amount2" }.Select(k => decimal.TryParse(form[k].ToString(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var m) ? m : -1m).ToArray();
                        var (error, _) = s.VerifyMicroDeposits(u, s.FundingSources[id.Value], amounts[0], amounts[1]);
                        return Results.Content($"<!DOCTYPE html><html><body>{System.Net.WebUtility.HtmlEncode(error ?? "Your bank account is verified.")}</body></html>", "text/html");
                    }
                    if (page == "rv") return Results.Content("<!DOCTYPE html><html><body>Your bank account is reconnected.</body></html>", "text/html");
                    if (string.IsNullOrWhiteSpace(form["name"]) || string.IsNullOrWhiteSpace(form["bankName"])) return Results.BadRequest("Bank and account name are required.");
                    if (id != null && s.IsMine(u, id.Value))
                    {
                        var f = s.FundingSources[id.Value].F;
                        f.Name = form["name"].ToString();
                        f.BankName = form["bankName"].ToString();
                        f.AccountHolderName = form["accountHolder"].ToString();
                        return Results.Content("<!DOCTYPE html><html><body>Account relinked.</body></html>", "text/html");
                    }
                    var rnd = new Random();
                    var rec = new FundingRec
                    {
                        UserId = u.Id, Micro1 = rnd.Next(1, 100) / 100m, Micro2 = rnd.Next(1, 100) / 100m,
                        F = new GetMoneyTransferFundingSourceResponse
                        {
                            Id = s.NextId(), MoneyTransferCustomerId = c.Id, ExternalId = "fs_" + Store.NewToken(9), Name = form["name"].ToString(),
                            BankName = form["bankName"].ToString(), AccountHolderName = form["accountHolder"].ToString(),
                            Type = Enum.TryParse<MoneyTransferBankAccountType>(form["type"].ToString(), true, out var t) ? t : MoneyTransferBankAccountType.Checking,
                            Status = MoneyTransferFundingSourceStatus.Unverified, MicroDepositStatus = MoneyTransferMicroDepositStatus.Verify,
                            AVStatus = MoneyTransferAVStatus.PendingManualVerification, MicroDepositVerifyAttempts = 0, CreatedWhen = s.Now
                        }
                    };
                    s.FundingSources[rec.F.Id] = rec;
                    s.SendEmail(u.Email, $"Micro-deposits to {rec.F.BankName} ({rec.F.Name}): {rec.Micro1:0.00} and {rec.Micro2:0.00}");
                    return Results.Content($"<!DOCTYPE html><html><body>Account linked (id {rec.F.Id}). Verify it with the two micro-deposits.</body></html>", "text/html");
                }
            });
        }
    }

    public partial class Store
    {
        public Dictionary<string, int> LinkTokens = new Dictionary<string, int>();
    }
}
