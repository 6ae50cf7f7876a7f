// Stand-in for the app's backend API (not in this repository): the in-memory state it keeps.
// Accounts, tokens and the co-parent case here; each feature file adds its own part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace ApiServer
{
    public class User
    {
        public int Id;
        public string UserName;
        public string Password;
        public string FirstName;
        public string LastName;
        public string Email;
        public int? CaseId;
        public bool MfaSmsEnabled;
        public string MobilePhone;
        public bool MobilePhoneVerified;
        public string PendingPhone;
        public bool AllowCallsFromMatchedUser;   // off until the parent turns phone calls on (calling setup, settings)
        public bool? AllowsVideoCalls;
        public bool CompletedCallingSetup;
        public bool SendNewMessageEmails = true;
        public bool? BrandConsistencyEnabled = true;
        public int UserTimeZoneID = 1;
        public string TimeZoneIdentifier = "UTC";
        public int Tier;                       // billing stand-in: 0 = no subscription
        public int CallingMinutes;             // billing stand-in: no minutes bought
        public HashSet<int> AcceptedTos = new HashSet<int>();
        public string FullName => FirstName + " " + LastName;
    }

    public class Case
    {
        public int Id;
        public List<int> UserIds = new List<int>();
        public string MatchCode;
        public List<string> Children = new List<string>();
    }

    public class AuthToken { public string Token; public int UserId; public DateTime ExpiresUtc; public string RefreshToken; }
    public class RefreshTokenRec { public string Token; public int UserId; public bool Revoked; }
    public class LoginLog { public int Id; public int UserId; public string Code; public bool Used; }
    public class SmsMessage { public string Phone; public int? UserId; public string Code; public string Text; public DateTime SentUtc; }

    public partial class Store
    {
        public static readonly TimeSpan AuthTokenLifetime = TimeSpan.FromMinutes(30);

        public Dictionary<int, User> Users = new Dictionary<int, User>();
        public Dictionary<int, Case> Cases = new Dictionary<int, Case>();
        public Dictionary<string, AuthToken> AuthTokens = new Dictionary<string, AuthToken>();
        public Dictionary<string, RefreshTokenRec> RefreshTokens = new Dictionary<string, RefreshTokenRec>();
        public Dictionary<string, int> BiometricTokens = new Dictionary<string, int>();
        public Dictionary<string, int> MfaCookies = new Dictionary<string, int>();
        public Dictionary<int, LoginLog> LoginLogs = new Dictionary<int, LoginLog>();
        public List<SmsMessage> SmsOutbox = new List<SmsMessage>();
        public List<string> EmailOutbox = new List<string>();
        public DateTime Now => DateTime.UtcNow;

        int _nextId = 1000;
        bool Seeding;
        public int NextId() => ++_nextId;

        public static string NewToken(int bytes = 24) =>
            Convert.ToBase64String(RandomNumberGenerator.GetBytes(bytes)).Replace('+', '-').Replace('/', '_').TrimEnd('=');
        /// <summary>A code of the length its entry in the app takes: six boxes for SMS and match codes, four for the sign-up e-mail.</summary>
        public static string NewCode(int digits = 6) => RandomNumberGenerator.GetInt32(0, (int)Math.Pow(10, digits)).ToString("D" + digits);

        public User UserByAuthToken(string token)
        {
            if (string.IsNullOrEmpty(token) || !AuthTokens.TryGetValue(token, out var t)) return null;
            if (t.ExpiresUtc < Now) return null;
            return Users.TryGetValue(t.UserId, out var u) ? u : null;
        }

        public User UserByName(string name) =>
            Users.Values.FirstOrDefault(u => string.Equals(u.UserName, name, StringComparison.OrdinalIgnoreCase)
                                          || string.Equals(u.Email, name, StringComparison.OrdinalIgnoreCase));

        public (string auth, string refresh) IssueTokens(User u, string refreshToken = null)
        {
            if (refreshToken == null)
            {
                refreshToken = NewToken(32);
                RefreshTokens[refreshToken] = new RefreshTokenRec { Token = refreshToken, UserId = u.Id };
            }
            var auth = NewToken();
            AuthTokens[auth] = new AuthToken { Token = auth, UserId = u.Id, ExpiresUtc = Now + AuthTokenLifetime, RefreshToken = refreshToken };
            return (auth, refreshToken);
        }

        public User Coparent(User u)
        {
            if (u.CaseId == null || !Cases.TryGetValue(u.CaseId.Value, out var c)) return null;
            var id = c.UserIds.FirstOrDefault(x => x != u.Id);
            return id == 0 ? null : Users[id];
        }

        public User AddUser(string userName, string password, string first, string last, string email)
        {
            var u = new User { Id = NextId(), UserName = userName, Password = password, FirstName = first, LastName = last, Email = email };
            Users[u.Id] = u;
            return u;
        }

        public void Match(User a, User b)
        {
            var c = new Case { Id = NextId() };
            c.UserIds.Add(a.Id);
            c.UserIds.Add(b.Id);
            Cases[c.Id] = c;
            a.CaseId = c.Id;
            b.CaseId = c.Id;
        }

        public string SendSms(string phone, int? userId, string text, string code = null)
        {
            if (code != null) text = text.Replace("{0}", code);
            SmsOutbox.Add(new SmsMessage { Phone = phone, UserId = userId, Code = code, Text = text, SentUtc = Now });
            Console.WriteLine($"[sms to {phone}] {text}");
            return code;
        }

        public void SendEmail(string to, string text)
        {
            if (Seeding) return;
            EmailOutbox.Add(to + ": " + text);
            Console.WriteLine($"[email to {to}] {text}");
        }

        /// <summary>The known account at start: two matched co-parents, the second with MFA by SMS.</summary>
        public static Store Seed()
        {
            var s = new Store { Seeding = true };
            var a = s.AddUser("alex.parent", "Alex-Pass-2026", "Alex", "Morgan", "alex.parent@example.test");
            var b = s.AddUser("blair.parent", "Blair-Pass-2026", "Blair", "Morgan", "blair.parent@example.test");
            b.MobilePhone = "+15555550123";
            b.MobilePhoneVerified = true;
            b.MfaSmsEnabled = true;
            s.Match(a, b);
            s.Cases[a.CaseId.Value].Children.Add("Casey");
            a.AcceptedTos.Add(1);
            b.AcceptedTos.Add(1);
            var t = s.CreateThread(a, "Welcome", "Hi Blair, this is our shared message board.");
            s.AddReply(b, t, "Got it, thanks Alex.");
            s.Seeding = false;
            return s;
        }
    }
}
