/*
 * Drives the phone host through sign-up, co-parent matching, the store upgrade, password changes,
 * MFA set-up and plan details, and checks the text of each screen that Session returns. It also
 * tests the refresh-token client directly, using a scripted HTTP handler. The helpers read e-mail
 * and SMS codes from the backend's /_test/outbox, so a code can only be read after the step that
 * sends it. CoparentSignedUp creates the partner account through SignUpApiService, resolved from
 * Startup.ServiceProvider, and returns the Match ID that the matching tests type in. Each test
 * calls Session.Start against the class's Backend fixture, and the "Settings" collection stops
 * xUnit from running these classes in parallel with each other.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.Signup.Requests;
using JaltaRix.ApiHelpers;
using JaltaRix.Services.Api;
using JaltaRix.Tests.App;
using Newtonsoft.Json.Linq;
using PhoneHost;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>Sign-up, matching, plans and account settings as a user works them on the phone host, against the
    /// backend stand-in.</summary>
    [Collection("Settings")]
    public class AccountJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public AccountJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void SignUp_WithTheEmailCode_ThenMatchesWithTheCoparentsMatchId()
        {
            Session.Start(_backend.Url);
            // The co-parent's account is created first through the service, so its Match ID
            // already exists when the second user reaches the match step.
            var matchId = CoparentSignedUp("dana.first@example.test");

            SignUpToTheMatchStep("erin.second@example.test", "Erin", "Second");
            // Answering Yes at the match step opens the code popover, and TypeCode searches that
            // popover's text for the entry boxes.
            var popover = Session.Tap("button \"Yes\"");

            // 999999 matches no account, so the popover shows the error; the real ID is then typed
            // into the boxes of the screen shown again after CodeInputBody is tapped.
            Assert.Contains("No match was found with this Match ID.", TypeCode(popover, "999999", "Verify"));
            Session.Tap("CodeInputBody");
            TypeCode(Session.Do("show"), matchId, "Verify");
            Assert.Contains("label \"Matched\"", Session.Do("wait 4"));
        }

        [Fact]
        public void SignUp_EntersTheCoparentsMatchIdOnTheLastStep_ThenOpensTheMatchedAccount()
        {
            Session.Start(_backend.Url);
            var matchId = CoparentSignedUp("kim.first@example.test");

            SignUpToTheMatchStep("lee.second@example.test", "Lee", "Second");
            // Two "no, next" answers lead on to the co-parent and oldest-child details that the
            // last step asks for.
            Session.Tap("no, next");
            Session.Tap("no, next");
            Session.Type("Co-parent's first name", "Kim");
            Session.Type("Co-parent's last name", "First");
            Session.Tap("button \"Next\"");
            Session.Type("Oldest child’s first name", "Robin");
            Session.Pick("date picker", 0, "2019-05-04");
            Session.Tap("button \"Next\"");

            // Enter Match ID opens the code boxes, and the ID typed into them is sent with Submit
            // rather than Verify.
            TypeCode(Session.Tap("button \"Enter Match ID\""), matchId, "Submit");
            Session.Do("wait 4");
            // Going back from the result screen shows the account, which is now labelled Matched.
            Session.Tap("IconBackButton");
            Assert.Contains("label \"Matched\"", Session.Do("wait 4"));
        }

        [Fact]
        public void FreeAccount_Upgrade_IsAnsweredUnpaidByTheStore()
        {
            Session.Start(_backend.Url);
            // The Upgrade button on the screen after login marks this account as a free one.
            Assert.Contains("button \"Upgrade\"", Session.LogIn("alex.parent@example.test", "Alex-Pass-2026"));

            Session.Tap("button \"Upgrade\"");
            Assert.Contains("Get the most out of Premium", Session.Tap("button \"Upgrade to Premium\""));
            // After the upgrade prompt is answered, the store's unpaid answer raises a Purchase
            // Error alert; the last "answer 1" closes it so no alert is left open.
            Assert.Contains("[alert] Purchase Error", Session.Do("answer 1"));
            Session.Do("answer 1");
        }

        [Fact]
        public void SignUp_WithAnEmailThatHasAnAccount_SaysSo()
        {
            Session.Start(_backend.Url);
            Session.Tap("button \"Create an account\"");
            Session.Type("Enter your email address", "alex.parent@example.test");

            Assert.Contains("An account with this e-mail address already exists.", Session.Tap("button \"Next\""));
        }

        [Fact]
        public void ChangePassword_WithAWrongCurrentPassword_MarksTheCurrentPassword()
        {
            Session.Start(_backend.Url);
            Session.LogIn("alex.parent@example.test", "Alex-Pass-2026");
            var passwords = Session.Tap("button \"Change password\"");
            Session.Type("Current password", "Wrong-Pass-2026");
            // The new-password entry has no label to type against, so it is reached by the number
            // one past the "Must contain" hint in the screen text.
            Session.Do("type " + (Session.Find(passwords, "Must contain") + 1) + " Alex-Newpass-2027");
            Session.Type("Confirm new password", "Alex-Newpass-2027");

            // Both new-password fields match and meet the rules, so the only error left is the
            // wrong current password.
            Assert.Contains("Current password is incorrect.", Session.Tap("button \"Update\""));
        }

        [Fact]
        public void ChangePassword_ANewPasswordOfNineCharacters_IsMarkedAsItIsTyped()
        {
            Session.Start(_backend.Url);
            Session.LogIn("alex.parent@example.test", "Alex-Pass-2026");
            var passwords = Session.Tap("button \"Change password\"");
            Session.Type("Current password", "Alex-Pass-2026");

            // "Alex-P-27" is nine characters long; the mark appears in the screen returned by the
            // typing itself, before Update is tapped.
            Assert.Contains("Password does not meet the requirements.",
                Session.Do("type " + (Session.Find(passwords, "Must contain") + 1) + " Alex-P-27"));
        }

        [Fact]
        public void EnableMfa_WithAWrongCode_SaysIncorrectCode()
        {
            Session.Start(_backend.Url);
            var screen = Session.LogIn("alex.parent@example.test", "Alex-Pass-2026");
            // The phone entry is found by its placeholder; a number typed there followed by Send
            // code opens the code popup that turns MFA on.
            Session.Do("type " + Session.Find(screen, "entry \"123-456-7890\"") + " 2025550143");
            var popup = Session.Tap("button \"Send code\"");

            // 000000 is not the texted code, so Verify answers Incorrect Code.
            Assert.Contains("Incorrect Code", TypeCode(popup, "000000", "Verify"));
        }

        [Fact]
        public void PlanDetails_WithoutASubscriptionError_ShowsNoResolveButton()
        {
            // Tier 2 is set through the backend's test endpoint before sign-in; this account asks
            // for a texted code at login, which LastSmsCode reads.
            _backend.Post("/_test/subscription?userName=blair.parent&tier=2");
            Session.Start(_backend.Url);
            Session.LogIn("blair.parent@example.test", "Blair-Pass-2026");
            TypeCode(Session.Do("show"), LastSmsCode(), "Verify");
            Session.Tap("button \"Get started\"");
            Session.Tap("tap \"Menu\"");
            Session.Tap("label \"Account Settings\"");

            var details = Session.Tap("\"Plan details\"");
            Assert.StartsWith("== PlanDetailsPage", details);
            Assert.Contains("Premium Complimentary Subscription", details);
            Assert.DoesNotContain("Resolve", details);
        }

        [Fact]
        public void TokenRefresh_AnsweredWithAnErrorCode_LetsTheRefreshWaitingOnItFinish()
        {
            Session.Start(_backend.Url);
            Session.LogIn("alex.parent@example.test", "Alex-Pass-2026");
            var sent = new TaskCompletionSource<bool>();
            var answer = new TaskCompletionSource<HttpResponseMessage>();
            var client = new RefreshTokenClient(new HttpClient(new RefreshAnswer(sent, answer.Task)));

            // One refresh holds the gate until the backend answers; a second, started on the main thread, waits on it.
            var first = Task.Run(() => client.PerformRefreshAsync());
            // Waiting on sent makes sure the first refresh has its request out, with the answer
            // still unfinished, before the second refresh starts.
            sent.Task.Wait(TimeSpan.FromSeconds(10));
            Task waiting = null;
            // Invoke only starts the second refresh and hands back its Task; nothing awaits it on
            // the main thread.
            UiThread.Invoke(() => { waiting = client.PerformRefreshAsync(); return Task.CompletedTask; });
            // The main thread stays busy until the first refresh has ended, so the waiting one goes on after it.
            UiThread.Post(() => first.Wait(TimeSpan.FromSeconds(10)));
            // The backend answers only now, with a body that carries ErrorCode 1; the test passes
            // if the waiting refresh finishes within 20 seconds instead of hanging.
            answer.SetResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{\"ErrorCode\":1}") });

            Assert.True(waiting.Wait(TimeSpan.FromSeconds(20)));
        }

        /// <summary>Stands for the backend's Token/Refresh: says when the request is sent, then gives the answer set.</summary>
        private class RefreshAnswer : HttpMessageHandler
        {
            private readonly TaskCompletionSource<bool> _sent;
            private readonly Task<HttpResponseMessage> _answer;

            public RefreshAnswer(TaskCompletionSource<bool> sent, Task<HttpResponseMessage> answer)
            {
                _sent = sent;
                _answer = answer;
            }

            /// <summary>
            /// Every call sets _sent, and TrySetResult ignores all but the first; every call
            /// returns the same _answer task, so each request gets the single response the test
            /// supplies.
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                _sent.TrySetResult(true);
                return _answer;
            }
        }

        /// <summary>Signs up from the login page with the e-mail code, a name and a password of the first name and "-Pass-2026", skipping the phone number.</summary>
        private void SignUpToTheMatchStep(string email, string firstName, string lastName)
        {
            Session.Tap("button \"Create an account\"");
            Session.Type("Enter your email address", email);
            // Next sends the e-mail code; LastCode reads it from the outbox, and TypeCode (with no
            // button) fills the boxes before Verify is tapped.
            TypeCode(Session.Tap("button \"Next\""), LastCode(email));
            Session.Tap("button \"Verify\"");
            Session.Type("First name", firstName);
            Session.Type("Last name", lastName);
            Session.Tap("checkbox");
            // The terms checkbox is ticked before Agree and continue, and the screen that follows
            // is kept so the password entry can be found in it.
            var passwords = Session.Tap("Agree and continue");
            // The password is the first name plus "-Pass-2026", so a later login can rebuild it
            // from the name.
            Session.Do("type " + (Session.Find(passwords, "Must contain") + 1) + $" {firstName}-Pass-2026");
            Session.Type("Confirm Password", $"{firstName}-Pass-2026");
            Session.Tap("button \"Next\"");
            Session.Tap("skip for now");
        }

        /// <summary>Types a code into the code boxes of the screen, one digit a box, then taps the button.</summary>
        private static string TypeCode(string screen, string code, string button = null)
        {
            // Find gives the screen-text number of the first entry line; the digits go into that
            // entry and the ones after it, so code[0] goes to first, code[1] to first+1, and so
            // on.
            var first = Session.Find(screen, "entry = ");
            for (var i = 0; i < code.Length; i++) Session.Do("type " + (first + i) + " " + code[i]);
            // With no button, a show returns the current screen; otherwise the screen after the
            // button tap is returned.
            return button == null ? Session.Do("show") : Session.Tap("button \"" + button + "\"");
        }

        /// <summary>
        /// The outbox lists e-mails as strings of the form "address: Your verification code …". The
        /// last one for this address is taken and its last space-separated word is the code; Last
        /// throws if no such e-mail was sent.
        /// </summary>
        private string LastCode(string email) =>
            JObject.Parse(_backend.Get("/_test/outbox"))["Email"].Select(m => (string)m)
                .Last(m => m.StartsWith(email + ": Your verification code")).Split(' ').Last();

        /// <summary>
        /// This takes the Code of the last SMS in the outbox whoever received it, so it has to run
        /// straight after the step that sends the text.
        /// </summary>
        private string LastSmsCode() => (string)JObject.Parse(_backend.Get("/_test/outbox"))["Sms"].Last()["Code"];

        /// <summary>The co-parent's unmatched account, made through the app's own sign-up service; gives its Match ID.</summary>
        private string CoparentSignedUp(string email)
        {
            // The service comes from the app's own container, so the partner account is made
            // without going through any screens.
            var signUp = (SignUpApiService)Startup.ServiceProvider.GetService(typeof(SignUpApiService));
            // GetResult blocks to keep the helper synchronous; the pending sign-up sends the
            // e-mail code, which LastCode reads before CreateAccountAsync uses it.
            var pending = signUp.CreatePendingSignUpAsync(new CreatePendingSignupRequest { Email = email }).GetAwaiter().GetResult();
            return signUp.CreateAccountAsync(new CreateAccountRequest
            {
                PendingSignupGuid = pending.Value.SignupGuid, Code = LastCode(email), FirstName = "Dana", LastName = "First",
                Password = "Dana-Pass-2026", TermsOfServiceAgreed = true
            }).GetAwaiter().GetResult().MatchCode;
        }
    }
}
