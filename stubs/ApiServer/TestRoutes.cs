// Stand-in for the app's backend API (not in this repository): routes for tests only, mapped only when the
// tests start the server (they set the Switch variable in its environment; no option or setting offers it). They
// let a test's own call set what the billing stand-in otherwise answers (no subscription, no calling minutes) and
// read what the SMS/e-mail stand-ins sent (codes).
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    public static class TestRoutes
    {
        /// <summary>The environment variable that tests/ sets, and nothing else does.</summary>
        public const string Switch = "JALTARIX_TESTS_API_ROUTES";

        public static void Map(Routes r)
        {
            r.Post("/_test/subscription", q =>
            {
                var u = q.S.UserByName(q.Q("userName") ?? "") ?? throw ApiError.NotFound("user");
                u.Tier = q.QInt("tier");
                return Res.Done();
            }, anon: true);
            r.Post("/_test/minutes", q =>
            {
                var u = q.S.UserByName(q.Q("userName") ?? "") ?? throw ApiError.NotFound("user");
                u.CallingMinutes = q.QInt("minutes");
                return Res.Done();
            }, anon: true);
            r.Post("/_test/expire-auth-tokens", q =>
            {
                var u = q.S.UserByName(q.Q("userName") ?? "") ?? throw ApiError.NotFound("user");
                foreach (var t in q.S.AuthTokens.Values.Where(t => t.UserId == u.Id)) t.ExpiresUtc = q.S.Now.AddSeconds(-1);
                return Res.Done();
            }, anon: true);
            r.Get("/_test/outbox", q => new
            {
                Sms = q.S.SmsOutbox.Select(m => new { m.Phone, m.UserId, m.Code, m.Text, m.SentUtc }).ToList(),
                Email = q.S.EmailOutbox
            }, anon: true);
        }
    }
}
