// Stand-in for the app's backend API (not in this repository): login and token routes
// (Token/LegacyLogin with Basic auth and the MFA code step, Token/Refresh, Token/Revoke, biometric and web tokens).
using System;
using System.Text;
using ALRITRA.Core.Authentication;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Login.Results;
using ALRITRA.Core.DTOs.Token;
using ALRITRA.Core.DTOs.Token.Results;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ApiServer
{
    public static class TokenRoutes
    {
        public static void Map(Routes r)
        {
            r.Post("/api/Token/LegacyLogin", q =>
            {
                var basic = q.H("Authorization");
                if (basic == null || !basic.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                    return new LoginResultV3(LoginResultError.InvalidLogin, "Email and password are required.");
                string pair;
                try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6).Trim())); }
                catch { return new LoginResultV3(LoginResultError.InvalidLogin, "Malformed credentials."); }
                var colon = pair.IndexOf(':');
                var name = colon < 0 ? pair : pair.Substring(0, colon);
                var password = colon < 0 ? "" : pair.Substring(colon + 1);
                var u = q.S.UserByName(name);
                if (u == null || u.Password != password)
                    return new LoginResultV3(LoginResultError.InvalidCredential, "Incorrect email or password.");
                return Login(q, u);
            }, anon: true);

            r.Post("/api/Token/BiometricLogin", q =>
            {
                var token = q.H("Biometric");
                if (token == null || !q.S.BiometricTokens.TryGetValue(token, out var userId))
                    return Res.Fail<LoginResultV3, LoginResultError>(LoginResultError.NoLoginLogProvided, "Biometric login is not enabled for this device.");
                var result = Login(q, q.S.Users[userId]);
                return new ApiRequestResult<LoginResultV3, LoginResultError>(result, result.Success, result.ErrorCode, result.ErrorMessage);
            }, anon: true);

            r.Post("/api/Token/IssueBiometric", q =>
            {
                var body = q.Body<BiometricTokenRequest>();
                if (body.RefreshToken == null || !q.S.RefreshTokens.TryGetValue(body.RefreshToken, out var rt) || rt.Revoked || rt.UserId != q.User.Id)
                    return Res.V2Fail<BiometricTokenResult, UserTokenResultError>(UserTokenResultError.ServerError, "Invalid refresh token.");
                var token = Store.NewToken(32);
                q.S.BiometricTokens[token] = q.User.Id;
                return Res.V2<BiometricTokenResult>(x => x.BiometricToken = new BiometricToken { Token = token });
            });

            r.Post("/api/Token/Refresh", q =>
            {
                var token = q.H("refresh-token");
                if (token == null || !q.S.RefreshTokens.TryGetValue(token, out var rt) || rt.Revoked)
                    return Results.StatusCode(StatusCodes.Status401Unauthorized);
                var (auth, refresh) = q.S.IssueTokens(q.S.Users[rt.UserId], token);
                return new RefreshTokenResult(auth, new RefreshToken { Token = refresh }) { Success = true };
            }, anon: true);

            r.Post("/api/Token/Revoke", q =>
            {
                var token = q.H("refresh-token");
                var found = token != null && q.S.RefreshTokens.TryGetValue(token, out var rt) && !rt.Revoked;
                if (found)
                {
                    q.S.RefreshTokens[token].Revoked = true;
                    foreach (var a in new System.Collections.Generic.List<AuthToken>(q.S.AuthTokens.Values))
                        if (a.RefreshToken == token) q.S.AuthTokens.Remove(a.Token);
                }
                return new RevokeRefreshTokenResult { Success = true, UpdateSuccessful = found };
            }, anon: true);

            r.Post("/api/Token/GetTempWebToken", q =>
            {
                var (auth, _) = q.S.IssueTokens(q.User, q.S.AuthTokens[q.H("AuthToken")].RefreshToken);
                q.S.AuthTokens[auth].ExpiresUtc = q.S.Now.AddMinutes(5);
                return Res.V2<GetTempWebTokenResults>(x => x.AuthToken = auth);
            });
        }

        /// <summary>Password (or biometric token) accepted: the MFA step when the account has it, then the tokens.</summary>
        static LoginResultV3 Login(Req q, User u)
        {
            string mfaCookie = null;
            if (u.MfaSmsEnabled)
            {
                var cookie = q.H("MfaCookie");
                var trusted = cookie != null && q.S.MfaCookies.TryGetValue(cookie, out var cu) && cu == u.Id;
                if (!trusted)
                {
                    var header = q.H("MfaToken");
                    MfaTokenData data = null;
                    if (header != null)
                    {
                        try { data = JsonConvert.DeserializeObject<MfaTokenData>(Encoding.UTF8.GetString(Convert.FromBase64String(header))); }
                        catch { data = null; }
                    }
                    var ok = data != null && q.S.LoginLogs.TryGetValue(data.LoginLogId, out var log)
                             && log.UserId == u.Id && !log.Used && log.Code == data.MfaSmsCode?.Trim();
                    if (!ok)
                    {
                        var log2 = new LoginLog { Id = q.S.NextId(), UserId = u.Id, Code = Store.NewCode() };
                        q.S.LoginLogs[log2.Id] = log2;
                        q.S.SendSms(u.MobilePhone, u.Id, $"Your sign-in code is {log2.Code}", log2.Code);
                        var message = header == null
                            ? "Please enter the multi-factor authentication code sent to your phone."
                            : "The code was not valid. A new code was sent to your phone.";
                        return new LoginResultV3(log2.Id, LoginResultError.MfaRequired, message) { RedactedPhoneNumber = Redact(u.MobilePhone) };
                    }
                    q.S.LoginLogs[data.LoginLogId].Used = true;
                    mfaCookie = Store.NewToken(24);
                    q.S.MfaCookies[mfaCookie] = u.Id;
                }
            }
            var (auth, refresh) = q.S.IssueTokens(u);
            var wrapper = new AuthTokenWrapper { AuthToken = auth, UserID = u.Id, UserName = u.UserName, CaseID = u.CaseId, PushNotificationTag = "user-" + u.Id };
            return new LoginResultV3(wrapper, new RefreshToken { Token = refresh }, mfaCookie);
        }

        public static string Redact(string phone) =>
            string.IsNullOrEmpty(phone) || phone.Length < 4 ? "" : new string('*', phone.Length - 4) + phone.Substring(phone.Length - 4);
    }
}
