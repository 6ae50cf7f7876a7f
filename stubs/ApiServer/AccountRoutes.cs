// Stand-in for the app's backend API (not in this repository): account, sign-up and matching, terms of
// service, app-version check, and the billing stand-in (subscriptions, purchases, minutes: unpaid unless a
// test's own /_test call says otherwise), reports and support.
using System;
using System.Collections.Generic;
using System.Linq;
using ALRITRA.Core.Authentication;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.AppVersion.Requests;
using ALRITRA.Core.DTOs.AppVersion.Results;
using ALRITRA.Core.DTOs.EventTracking.Results;
using ALRITRA.Core.DTOs.Purchases.Requests;
using ALRITRA.Core.DTOs.Purchases.Results;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.DTOs.Subscription.Requests;
using ALRITRA.Core.DTOs.Subscription.Results;
using ALRITRA.Core.DTOs.Support.Requests;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Payments;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.Models.TermsOfService;
using ALRITRA.Core.Models.UserAccount;

namespace ApiServer
{
    public class PendingSignup { public string Guid; public string Email; public string Code; public bool Verified; }

    public class UnmatchedInfo
    {
        public string CoparentEmail, CoparentFirstName, CoparentLastName, ChildFirstName, MatchCode;
        public DateTime ChildBirthdate;
    }

    public partial class Store
    {
        public Dictionary<string, PendingSignup> PendingSignups = new Dictionary<string, PendingSignup>();
        public Dictionary<int, UnmatchedInfo> Unmatched = new Dictionary<int, UnmatchedInfo>();
        public Dictionary<int, string> PendingCodes = new Dictionary<int, string>();   // phone verification, per user
        public Dictionary<int, string> PendingMfaPhone = new Dictionary<int, string>();
        public List<TermsOfService> Tos = new List<TermsOfService>
        {
            new TermsOfService { ItemID = 1, Type = 1, CreatedWhen = new DateTime(2024, 1, 1), LastModified = new DateTime(2024, 1, 1), TermsOfServiceHtml = "<h1>Terms of Service</h1><p>Use of the service is subject to these terms.</p>" },
            new TermsOfService { ItemID = 2, Type = 2, CreatedWhen = new DateTime(2024, 1, 1), LastModified = new DateTime(2024, 1, 1), TermsOfServiceHtml = "<h1>Calling Terms</h1><p>Calls are recorded and kept in the case record.</p>" },
            new TermsOfService { ItemID = 3, Type = 3, CreatedWhen = new DateTime(2024, 1, 1), LastModified = new DateTime(2024, 1, 1), TermsOfServiceHtml = "<h1>Payments Terms</h1><p>Payments are made through the payment provider's account, subject to its terms and privacy policy.</p>" },
        };
        public static readonly Version MinimumAppVersion = new Version(1, 0);
        /// <summary>The calling-minute plans on sale, under the store's product IDs (the app's restore counts these).</summary>
        public List<CallAddonMinutesPlan> MinutePlans = new List<CallAddonMinutesPlan>
        {
            new CallAddonMinutesPlan { Minutes = 100, PriceApple = 4.99m, AppleProductID = "com.dranevel.callminutes.100" },
            new CallAddonMinutesPlan { Minutes = 300, PriceApple = 12.99m, AppleProductID = "com.dranevel.callminutes.300" },
            new CallAddonMinutesPlan { Minutes = 1200, PriceApple = 44.99m, AppleProductID = "com.dranevel.callminutes.1200" },
        };

        public TermsOfService LatestTos(int type) => Tos.Where(t => t.Type == type).OrderByDescending(t => t.CreatedWhen).FirstOrDefault();

        /// <summary>New tokens for a user whose credentials changed: every older session is ended.</summary>
        public (string auth, string refresh, string bio) ReissueTokens(User u, bool withBiometric)
        {
            foreach (var rt in RefreshTokens.Values.Where(x => x.UserId == u.Id)) rt.Revoked = true;
            foreach (var k in AuthTokens.Where(x => x.Value.UserId == u.Id).Select(x => x.Key).ToList()) AuthTokens.Remove(k);
            foreach (var k in BiometricTokens.Where(x => x.Value == u.Id).Select(x => x.Key).ToList()) BiometricTokens.Remove(k);
            var (a, r) = IssueTokens(u);
            string bio = null;
            if (withBiometric) { bio = NewToken(32); BiometricTokens[bio] = u.Id; }
            return (a, r, bio);
        }

        public GetUserSubscriptionResponse SubscriptionOf(User u) => new GetUserSubscriptionResponse
        {
            HighestTier = u.Tier,
            IsFreeTrialEligible = false,
            ActiveSubscriptions = u.Tier > 0
                ? new List<Subscription> { new Subscription { Type = SubscriptionTypes.Promotional, Tier = u.Tier, ProductId = "test-tier-" + u.Tier, ExpiresDate = Now.AddMonths(1) } }
                : new List<Subscription>()
        };
    }

    public static class AccountRoutes
    {
        public static void Map(Routes r)
        {
            // ---- start path after login ----
            r.Get("/api/Subscription/GetUserSubscription", q => Res.V2<GetUserSubscriptionResult>(x => x.Value = q.S.SubscriptionOf(q.User)));
            r.Get("/api/SignUp/GetIsAccountMatched", q => Res.Ok<GetIsAccountMatchedResult, GetIsAccountMatchedError>(
                new GetIsAccountMatchedResult { AccountIsMatched = q.S.Coparent(q.User) != null }));
            r.Get("/api/MyAccount/GetAccountInfo", q => new AccountInfo
            {
                UserID = q.User.Id, UserName = q.User.UserName, FirstName = q.User.FirstName, LastName = q.User.LastName,
                Email = q.User.Email, ContactPhone = q.User.MobilePhone, SendNewMessageEmails = q.User.SendNewMessageEmails,
                UserTimeZoneID = q.User.UserTimeZoneID, TimeZoneIdentifier = q.User.TimeZoneIdentifier, MfaSmsEnabled = q.User.MfaSmsEnabled,
                BrandConsistencyEnabled = q.User.BrandConsistencyEnabled, TraceUser = false
            });
            r.Get("/api/MyAccount/GetCoparentName", q => q.S.Coparent(q.User)?.FullName);
            r.Get("/api/MyAccount/GetUserMobilePhoneInfo", q => new UserMobilePhoneInfo
            {
                UserMobilePhone = q.User.MobilePhone, IsUserMobilePhoneVerified = q.User.MobilePhoneVerified,
                AllowCallsFromMatchedUser = q.User.AllowCallsFromMatchedUser, AllowsVideoCalls = q.User.AllowsVideoCalls
            });
            r.Get("/api/TermsOfService/HasUserAcceptedLatest", q =>
            {
                var tos = q.S.LatestTos(q.QInt("tosType"));
                return new BooleanApiResult { Value = tos != null && q.User.AcceptedTos.Contains(tos.ItemID) };
            });
            r.Get("/api/TermsOfService/GetLatestToS", q => q.S.LatestTos(q.QInt("tosType")) ?? throw ApiError.NotFound("terms of service"));
            r.Put("/api/TermsOfService/AcceptTermsOfService", q =>
            {
                var id = q.QInt("termsOfServiceID");
                if (q.S.Tos.All(t => t.ItemID != id)) return Res.Done(false, "Unknown terms of service.");
                q.User.AcceptedTos.Add(id);
                return Res.Done();
            });
            r.Get("/api/AppVersion/GetIsVersionValid", q =>
            {
                var v = q.Query<GetIsVersionValidRequest>().AppVersion;
                var valid = Version.TryParse(v, out var ver) && ver >= Store.MinimumAppVersion;
                return Res.V2<GetIsVersionValidResult>(x => x.Valid = valid);
            }, anon: true);

            // ---- account settings ----
            r.Get("/api/MyAccount/GetAccountStatus", q => new AccountStatusResult
            {
                IsPremium = q.User.Tier > 0, ActiveSubscriptions = q.S.SubscriptionOf(q.User).ActiveSubscriptions
            });
            r.Get("/api/MyAccount/GetTierSubscription", q => new TierSubscription
            {
                UserID = q.User.Id, IsPremium = q.User.Tier > 0, Tier = q.User.Tier, ActiveSubscriptions = q.S.SubscriptionOf(q.User).ActiveSubscriptions
            });
            r.Get("/api/MyAccount/GetAppleHasDoubleSubscription", q => false);
            r.Get("/api/MyAccount/GetCompleteCallingBalance", q => q.User.CallingMinutes);
            r.Post("/api/MyAccount/SendVerificationCode", q =>
            {
                var body = q.Body<SendVerificationCodeRequest>();
                if (string.IsNullOrWhiteSpace(body.PhoneNumber))
                    return Res.V2Fail<SendVerificationCodeResult, SendVerificationCodeError>(default, "A phone number is required.");
                q.User.PendingPhone = body.PhoneNumber.Trim();
                q.S.PendingCodes[q.User.Id] = q.S.SendSms(q.User.PendingPhone, q.User.Id, "Your verification code is {0}", Store.NewCode());
                return Res.V2<SendVerificationCodeResult>();
            });
            r.Put("/api/MyAccount/ConfirmVerificationCode", q =>
            {
                var ok = q.S.PendingCodes.TryGetValue(q.User.Id, out var code) && code == q.Q("verifyCode")?.Trim() && q.User.PendingPhone != null;
                if (!ok) return new BaseApiResult { Success = false, ErrorCode = 1, ErrorMessage = "The code is not valid." };
                // The app confirms the code twice (the code popup, then the page that opened it), so it stays
                // good for the number it verified until a new code is sent.
                q.User.MobilePhone = q.User.PendingPhone;
                q.User.MobilePhoneVerified = true;
                return new BaseApiResult { Success = true };
            });
            r.Post("/api/MyAccount/EnableMfaSms", q =>
            {
                var phone = q.Body<EnableMfaSmsRequest>().PhoneNumber?.Trim();
                if (string.IsNullOrEmpty(phone)) return Res.V2Fail<EnableMfaSmsResult, EnableMfaSmsError>(EnableMfaSmsError.InvalidPhoneNumber, "A phone number is required.");
                q.S.PendingMfaPhone[q.User.Id] = phone;
                q.S.PendingCodes[q.User.Id] = q.S.SendSms(phone, q.User.Id, "Your verification code is {0}", Store.NewCode());
                return Res.V2<EnableMfaSmsResult>();
            });
            r.Post("/api/MyAccount/ConfirmEnableMfaSms", q =>
            {
                var body = q.Body<ConfirmEnableMfaSmsRequestV3>();
                if (!q.S.PendingCodes.TryGetValue(q.User.Id, out var code) || code != body.Code?.Trim() || !q.S.PendingMfaPhone.ContainsKey(q.User.Id))
                    return Res.V2Fail<ConfirmEnableMfaSmsResultV3, ConfirmEnableMfaSmsError>(ConfirmEnableMfaSmsError.IncorrectCode, "The code is not valid.");
                q.S.PendingCodes.Remove(q.User.Id);
                q.User.MobilePhone = q.S.PendingMfaPhone[q.User.Id];
                q.S.PendingMfaPhone.Remove(q.User.Id);
                q.User.MobilePhoneVerified = true;
                q.User.MfaSmsEnabled = true;
                var (a, rt, bio) = q.S.ReissueTokens(q.User, body.UseBiometrics);
                var cookie = Store.NewToken(24);
                q.S.MfaCookies[cookie] = q.User.Id;
                return Res.V2<ConfirmEnableMfaSmsResultV3>(x =>
                {
                    x.NewToken = a; x.MfaCookie = cookie; x.NewRefreshToken = new RefreshToken { Token = rt };
                    x.NewBiometricToken = bio == null ? null : new BiometricToken { Token = bio };
                });
            });
            r.Post("/api/MyAccount/DisableMfaSms", q =>
            {
                q.User.MfaSmsEnabled = false;
                var (a, rt, bio) = q.S.ReissueTokens(q.User, q.Body<DisableMfaSmsRequest>().UseBiometrics);
                return Res.V2<DisableMfaSmsResultV3>(x =>
                {
                    x.NewToken = a; x.NewRefreshToken = new RefreshToken { Token = rt };
                    x.NewBiometricToken = bio == null ? null : new BiometricToken { Token = bio };
                });
            });
            r.Post("/api/MyAccount/RemoveMobilePhoneInfo", q =>
            {
                q.User.MobilePhone = null;
                q.User.MobilePhoneVerified = false;
                q.User.MfaSmsEnabled = false;
                var (a, rt, bio) = q.S.ReissueTokens(q.User, q.Body<RemoveMobilePhoneInfoRequest>().UseBiometrics);
                return Res.V2<RemoveMobilePhoneInfoResultV3>(x =>
                {
                    x.NewToken = a; x.NewRefreshToken = new RefreshToken { Token = rt };
                    x.NewBiometricToken = bio == null ? null : new BiometricToken { Token = bio };
                });
            });
            r.Post("/api/ChangePassword/ChangePassword", q =>
            {
                var body = q.Body<ChangePasswordParamV3>();
                if (body.CurrentPassword != q.User.Password)
                    return Res.V2Fail<ChangePasswordResultV3, ChangePasswordError>(ChangePasswordError.OldPasswordInvaid, "The current password is not correct.");
                if (string.IsNullOrEmpty(body.NewPassword) || body.NewPassword.Length < 8)
                    return Res.V2Fail<ChangePasswordResultV3, ChangePasswordError>(ChangePasswordError.NewPasswordNotAllowed, "The new password must have at least 8 characters.");
                q.User.Password = body.NewPassword;
                var (a, rt, bio) = q.S.ReissueTokens(q.User, body.UsesBiometric);
                return Res.V2<ChangePasswordResultV3>(x =>
                {
                    x.NewAuthToken = a; x.NewRefreshToken = new RefreshToken { Token = rt };
                    x.NewBiometricToken = bio == null ? null : new BiometricToken { Token = bio };
                });
            });
            r.Post("/api/ChangePassword", q =>
            {
                var body = q.Body<ChangePasswordParam>();
                if (body.CurrentPassword != q.User.Password || string.IsNullOrEmpty(body.NewPassword) || body.NewPassword.Length < 8)
                    return new ChangePasswordResult { Success = false, ErrorMessage = "The password could not be changed." };
                q.User.Password = body.NewPassword;
                var (a, _, _) = q.S.ReissueTokens(q.User, false);
                return new ChangePasswordResult { Success = true, NewAuthToken = a };
            });
            r.Post("/api/ChangeEmail", q =>
            {
                var email = q.Q("newEmail")?.Trim();
                if (string.IsNullOrEmpty(email) || !email.Contains("@")) return Res.Done(false, "The e-mail address is not valid.");
                if (q.S.Users.Values.Any(u => u != q.User && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                    return Res.Done(false, "The e-mail address is already in use.");
                q.User.Email = email;
                q.S.SendEmail(email, "Your e-mail address was changed.");
                return Res.Done();
            });
            r.Put("/api/MyAccount/UpdateSendNewMessageEmails", q => { q.User.SendNewMessageEmails = q.QBool("sendNewMessageEmails", q.User.SendNewMessageEmails); return Res.Done(); });
            r.Put("/api/MyAccount/SetRealName", q =>
            {
                var first = q.Q("firstName")?.Trim();
                var last = q.Q("lastName")?.Trim();
                if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(last)) return Res.Done(false, "First and last name are required.");
                q.User.FirstName = first;
                q.User.LastName = last;
                return Res.Done();
            });
            r.Put("/api/MyAccount/UpdateAllowCallsFromOtherUser", q => { q.User.AllowCallsFromMatchedUser = q.QBool("allowCallsFromOtherUser", q.User.AllowCallsFromMatchedUser); return Res.Done(); });
            r.Get("/api/MyAccount/GetConsentsUrl", q => Res.V2<ConsentUrlResult>(x => x.Value = $"{q.BaseUrl}/consents?user={q.User.Id}"));
            r.Put("/api/MyAccount/ToggleBeta", q => { q.User.BrandConsistencyEnabled = q.Body<UpdateBrandConsistencyEnabledRequest>().Enabled; return Res.V2<UpdateBrandConsistencyEnabledResult>(); });
            r.Get("/api/MyAccount/GetBetaToggleAvailability", q => Res.V2<GetBetaToggleAvailabilityResult>(x => x.Value = true));
            r.Post("/api/ForgotPassword", q =>
            {
                var u = q.S.UserByName(q.Body<ForgotPasswordParam>().Email ?? "");
                if (u != null) q.S.SendEmail(u.Email, "A password reset was requested for your account.");
                return Res.Done();
            }, anon: true);

            // ---- sign-up and matching ----
            r.Post("/api/SignUp/CreatePendingSignup", q =>
            {
                var email = q.Body<CreatePendingSignupRequest>().Email?.Trim();
                if (string.IsNullOrEmpty(email) || !email.Contains("@"))
                    return Res.Fail<CreatePendingSignupResult, CreatePendingSignupError>(CreatePendingSignupError.InvalidEmailFormat, "The e-mail address is not valid.");
                if (q.S.UserByName(email) != null)
                    return Res.Fail<CreatePendingSignupResult, CreatePendingSignupError>(CreatePendingSignupError.EmailAlreadyExists, "An account with this e-mail address already exists.");
                var p = new PendingSignup { Guid = Store.NewToken(9), Email = email, Code = Store.NewCode(4) };
                q.S.PendingSignups[p.Guid] = p;
                q.S.SendEmail(email, $"Your verification code is {p.Code}");
                return Res.Ok<CreatePendingSignupResult, CreatePendingSignupError>(new CreatePendingSignupResult(p.Guid));
            }, anon: true);
            r.Post("/api/SignUp/VerifyPendingSignUp", q =>
            {
                var body = q.Body<VerifyPendingSignupRequest>();
                var ok = body.ShortGuid != null && q.S.PendingSignups.TryGetValue(body.ShortGuid, out var p) && p.Code == body.Code?.Trim();
                if (!ok) return Res.Fail<VerifyPendingSignupResult, VerifyPendingSignupError>(VerifyPendingSignupError.CodeInvalid, "The code is not valid.");
                q.S.PendingSignups[body.ShortGuid].Verified = true;
                return Res.Ok<VerifyPendingSignupResult, VerifyPendingSignupError>(new VerifyPendingSignupResult(ok));
            }, anon: true);
            r.Post("/api/SignUp/ResendVerifyCode", q =>
            {
                var g = q.Body<ResendVerifyCodeRequest>().ShortGuid;
                if (g == null || !q.S.PendingSignups.TryGetValue(g, out var p)) return new ResendVerifyCodeResult(false, "Unknown sign-up.");
                p.Code = Store.NewCode(4);
                q.S.SendEmail(p.Email, $"Your verification code is {p.Code}");
                return new ResendVerifyCodeResult(true, null);
            }, anon: true);
            r.Post("/api/SignUp/CreateAccount", q =>
            {
                var b = q.Body<CreateAccountRequest>();
                if (b.PendingSignupGuid == null || !q.S.PendingSignups.TryGetValue(b.PendingSignupGuid, out var p) || p.Code != b.Code?.Trim())
                    return Res.V2Fail<CreateAccountResult, CreateAccountError>(default, "The sign-up could not be verified.");
                if (b.TermsOfServiceAgreed != true)
                    return Res.V2Fail<CreateAccountResult, CreateAccountError>(CreateAccountError.TermsOfServiceNotAccepted, "Agreement to the terms is required.");
                if (string.IsNullOrWhiteSpace(b.FirstName) || string.IsNullOrWhiteSpace(b.LastName) || b.Password == null || b.Password.Length < 8)
                    return Res.V2Fail<CreateAccountResult, CreateAccountError>(default, "Name and a password of 8 or more characters are required.");
                q.S.PendingSignups.Remove(p.Guid);
                var u = q.S.AddUser(p.Email, b.Password, b.FirstName.Trim(), b.LastName.Trim(), p.Email);
                u.AcceptedTos.Add(q.S.LatestTos(1).ItemID);
                if (b.TimeZoneId.HasValue) u.UserTimeZoneID = b.TimeZoneId.Value;
                if (!string.IsNullOrEmpty(b.WindowsTimeZoneId)) u.TimeZoneIdentifier = b.WindowsTimeZoneId;
                var info = new UnmatchedInfo { MatchCode = NewMatchCode(q.S) };
                q.S.Unmatched[u.Id] = info;
                var (a, rt) = q.S.IssueTokens(u);
                return Res.V2<CreateAccountResult>(x => { x.AuthToken = a; x.RefreshToken = new RefreshToken { Token = rt }; x.Email = u.Email; x.MatchCode = info.MatchCode; x.UserID = u.Id; });
            }, anon: true);
            r.Get("/api/SignUp/GetUnmatchedAccountInfo", q =>
            {
                var info = UnmatchedOf(q);
                if (info == null) return Res.Fail<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>(default, "The account is already matched.");
                return Res.Ok<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>(new GetUnmatchedAccountInfoResult
                {
                    MatchCode = info.MatchCode, FirstName = q.User.FirstName, LastName = q.User.LastName, Email = q.User.Email,
                    CoparentEmail = info.CoparentEmail, CoparentFirstName = info.CoparentFirstName, CoparentLastName = info.CoparentLastName,
                    ChildFirstName = info.ChildFirstName, ChildBirthdate = info.ChildBirthdate, TimeZone = q.User.TimeZoneIdentifier,
                    TimeZoneId = q.User.UserTimeZoneID, MfaSmsEnabled = q.User.MfaSmsEnabled, PhoneNumber = q.User.MobilePhone
                });
            });
            r.Post("/api/SignUp/SendMatchCode", q =>
            {
                var info = UnmatchedOf(q);
                var b = q.Body<SendMatchCodeRequest>();
                if (info == null) return Res.Fail<SendMatchCodeResult, SendMatchCodeError>(SendMatchCodeError.GenericError, "The account is already matched.");
                if (!string.IsNullOrEmpty(b.CoParentEmail)) { info.CoparentEmail = b.CoParentEmail; q.S.SendEmail(b.CoParentEmail, $"{q.User.FullName} invites you; match code {info.MatchCode}"); }
                else if (!string.IsNullOrEmpty(b.CoParentPhone)) q.S.SendSms(b.CoParentPhone, null, $"{q.User.FullName} invites you; match code {info.MatchCode}");
                else return Res.Fail<SendMatchCodeResult, SendMatchCodeError>(SendMatchCodeError.GenericError, "An e-mail address or phone number is required.");
                return Res.Ok<SendMatchCodeResult, SendMatchCodeError>(new SendMatchCodeResult());
            });
            r.Post("/api/SignUp/ValidateMatchCode", q =>
            {
                var code = q.Body<ValidateMatchCodeRequest>().MatchCode?.Trim();
                var other = q.S.Unmatched.FirstOrDefault(x => x.Key != q.User.Id && x.Value.MatchCode == code);
                if (UnmatchedOf(q)?.MatchCode == code)
                    return Res.Fail<ValidateMatchCodeResult, ValidateMatchCodeError>(ValidateMatchCodeError.InvalidFormat, "This is your own Match ID.");
                if (UnmatchedOf(q) == null || other.Value == null)
                    return Res.Fail<ValidateMatchCodeResult, ValidateMatchCodeError>(ValidateMatchCodeError.UnknownCode, "No match was found with this Match ID.");
                var co = MatchWith(q, other.Key);
                return Res.Ok<ValidateMatchCodeResult, ValidateMatchCodeError>(new ValidateMatchCodeResult { Matched = true, CoParentName = co.FullName });
            });
            r.Post("/api/SignUp/ValidateEmailMatch", q =>
            {
                var email = q.Body<ValidateEmailMatchRequest>().MatchEmail?.Trim();
                var other = q.S.Unmatched.FirstOrDefault(x => x.Key != q.User.Id && string.Equals(q.S.Users[x.Key].Email, email, StringComparison.OrdinalIgnoreCase)
                                                              && string.Equals(x.Value.CoparentEmail, q.User.Email, StringComparison.OrdinalIgnoreCase));
                if (UnmatchedOf(q) == null || other.Value == null)
                    return Res.Fail<ValidateEmailMatchResult, ValidateEmailMatchError>(ValidateEmailMatchError.NotMatched, "No match was found with this e-mail address.");
                var co = MatchWith(q, other.Key);
                return Res.Ok<ValidateEmailMatchResult, ValidateEmailMatchError>(new ValidateEmailMatchResult { Matched = true, CoParentName = co.FullName });
            });
            r.Post("/api/SignUp/UpdateMatchInformation", q =>
            {
                var b = q.Body<UpdateMatchInformationRequest>();
                var info = UnmatchedOf(q);
                if (info == null) return Res.Fail<UpdateMatchInformationResult, UpdateMatchInformationError>(default, "The account is already matched.");
                info.CoparentFirstName = b.CoParentFirstName; info.CoparentLastName = b.CoParentLastName;
                info.ChildFirstName = b.OldestChildFirstName; info.ChildBirthdate = b.OldestChildBirthDate ?? default;
                return Res.Ok<UpdateMatchInformationResult, UpdateMatchInformationError>(TryMatchByInfo(q, info));
            });
            r.Post("/api/SignUp/UpdateCoparentInformation", q =>
            {
                var b = q.Body<UpdateCoparentInformationRequest>();
                var info = UnmatchedOf(q) ?? throw ApiError.Bad("The account is already matched.");
                info.CoparentFirstName = b.CoParentFirstName; info.CoparentLastName = b.CoParentLastName;
                if (!string.IsNullOrEmpty(b.CoparentEmail)) info.CoparentEmail = b.CoparentEmail;
                return TryMatchByInfo(q, info);
            });
            r.Post("/api/SignUp/UpdateChildInformation", q =>
            {
                var b = q.Body<UpdateChildInformationRequest>();
                var info = UnmatchedOf(q) ?? throw ApiError.Bad("The account is already matched.");
                info.ChildFirstName = b.OldestChildFirstName; info.ChildBirthdate = b.OldestChildBirthDate ?? default;
                return TryMatchByInfo(q, info);
            });
            r.Post("/api/SignUp/DeleteUnmatchedAccount", q =>
            {
                if (UnmatchedOf(q) == null) return Res.Fail<DeleteUnmatchedAccountResult, DeleteUnmatchedAccountError>(default, "The account is matched.");
                q.S.Unmatched.Remove(q.User.Id);
                q.S.ReissueTokens(q.User, false);
                foreach (var k in q.S.AuthTokens.Where(x => x.Value.UserId == q.User.Id).Select(x => x.Key).ToList()) q.S.AuthTokens.Remove(k);
                q.S.Users.Remove(q.User.Id);
                return Res.Ok<DeleteUnmatchedAccountResult, DeleteUnmatchedAccountError>(new DeleteUnmatchedAccountResult());
            });

            // ---- billing stand-in: unpaid unless a test's own /_test call set a tier or minutes ----
            r.Post("/api/Purchases/InsertPurchase", q =>
                Res.V2Fail<InsertPurchaseResult, InsertPurchaseError>(default, "The purchase could not be verified with the store."));
            r.Post("/api/StoreReceipt", q => false);
            r.Post("/api/LogReceiptRestore", q => false);
            r.Post("/api/iTunesReceipt", q => Res.Done(false, "The receipt could not be verified."));
            r.Post("/api/iTunesReceiptRefresh", q => Res.Done(false, "The receipt could not be verified."));
            r.Get("/api/Braintree/GetCustomer", q => new CustomerResult { CustomerID = null, Cards = new List<CreditCardHeader>() });
            r.Get("/api/BuyMinutes/GetCallAddonMinutesPlans", q => q.S.MinutePlans);
            r.Post("/api/BuyMinutes", q => Res.Done(false, "The payment was declined."));

            // ---- reports and support: sent by e-mail ----
            foreach (var name in new[] { "calendarReport", "infoLibraryReport", "conversationReport", "moneyTransferReport", "JournalReport" })
            {
                r.Post("/api/" + name, q =>
                {
                    var to = q.H("Email");
                    if (string.IsNullOrWhiteSpace(to)) return Res.Done(false, "An e-mail address is required.");
                    q.S.SendEmail(to, $"{name} for case {q.User.CaseId}");
                    return Res.Done();
                });
            }
            foreach (var name in new[] { "CallReport", "SingleCallReport", "SingleVideoCallReport", "SingleVoicemailReport" })
            {
                r.Post("/api/" + name, q =>
                {
                    var body = Newtonsoft.Json.Linq.JObject.Parse(string.IsNullOrEmpty(q.BodyText) ? "{}" : q.BodyText);
                    var to = (string)body["ToEmail"];
                    if (string.IsNullOrWhiteSpace(to)) return Res.Done(false, "An e-mail address is required.");
                    q.S.SendEmail(to, $"{name} for case {q.User.CaseId} {body["CallLogItemID"]}");
                    return Res.Done();
                });
            }
            r.Post("/api/Support/CreateTicket", q =>
            {
                var id = q.S.NextId();
                q.S.SendEmail("support@example.test", $"ticket {id} from {q.User?.Email ?? q.Body<CreateTicketAppRequest>().FromEmail}: {q.BodyText}");
                return id;
            }, anon: true);   // Contact us is also on the sign-in page, before any account
            r.Get("/api/AzureAppConfiguration/GetForbiddenFilenameCharacters", q => "\\/:*?\"<>|");
            r.Get("/api/AzureAppConfiguration/GetForbiddenFileExtentions", q => ".exe,.bat,.cmd,.com,.msi,.scr,.vbs,.js");
            r.Get("/api/AzureAppConfiguration/GetAcceptedMIME_Android", q => "*/*");
        }

        static UnmatchedInfo UnmatchedOf(Req q) => q.S.Unmatched.TryGetValue(q.User.Id, out var i) && q.User.CaseId == null ? i : null;

        static string NewMatchCode(Store s)
        {
            string c;
            do c = Store.NewCode(); while (s.Unmatched.Values.Any(x => x.MatchCode == c));
            return c;
        }

        static User MatchWith(Req q, int otherId)
        {
            var other = q.S.Users[otherId];
            var mine = q.S.Unmatched[q.User.Id];
            var theirs = q.S.Unmatched[otherId];
            q.S.Match(q.User, other);
            var child = mine.ChildFirstName ?? theirs.ChildFirstName;
            if (child != null) q.S.Cases[q.User.CaseId.Value].Children.Add(child);
            q.S.Unmatched.Remove(q.User.Id);
            q.S.Unmatched.Remove(otherId);
            return other;
        }

        /// <summary>Matches when the other unmatched account named this one as co-parent and both name the same oldest child.</summary>
        static UpdateMatchInformationResult TryMatchByInfo(Req q, UnmatchedInfo mine)
        {
            var other = q.S.Unmatched.FirstOrDefault(x =>
            {
                if (x.Key == q.User.Id) return false;
                var ou = q.S.Users[x.Key];
                return string.Equals(ou.FirstName, mine.CoparentFirstName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(ou.LastName, mine.CoparentLastName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(x.Value.CoparentFirstName, q.User.FirstName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(x.Value.CoparentLastName, q.User.LastName, StringComparison.OrdinalIgnoreCase)
                    && mine.ChildFirstName != null
                    && string.Equals(x.Value.ChildFirstName, mine.ChildFirstName, StringComparison.OrdinalIgnoreCase)
                    && x.Value.ChildBirthdate.Date == mine.ChildBirthdate.Date;
            });
            if (other.Value == null) return new UpdateMatchInformationResult { Matched = false };
            return new UpdateMatchInformationResult { Matched = true, CoParentName = MatchWith(q, other.Key).FullName };
        }
    }
}
