/*
 * Works phone and video calling through Session and through the app's API services, which are
 * resolved from Startup.ServiceProvider. Test endpoints on the Backend fixture set subscriptions
 * and minutes and expose sent SMS and email. SetUpCalling runs before the call screens are used,
 * enabling calling for both accounts through the API once per backend URL. SignIn and LastCode are
 * internal static, so the calendar and setup tests reuse them. The setup class at the end gets its
 * own fixture instance.
 */
using System.Linq;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.DTOs.LorlaRioCalling.Requests;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using JaltaRix.Tests.App;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>Calls as a user makes them on the phone host, against the backend stand-in; both parents have set
    /// calling up (blair through the app's API services, alex also verifying a number), each with a subscription.</summary>
    [Collection("Settings")]
    public class CallingJobTests : IClassFixture<Backend>
    {
        /// <summary>
        /// Static, so it outlives the per-test instances xUnit creates. It remembers which backend
        /// URL has already been set up, and a different fixture URL triggers setup again.
        /// </summary>
        private static string _setUpFor;
        private readonly Backend _backend;

        /// <summary>
        /// xUnit constructs the class once per test, so both subscriptions are posted again before
        /// every test.
        /// </summary>
        public CallingJobTests(Backend backend)
        {
            _backend = backend;
            _backend.Post("/_test/subscription?userName=alex.parent&tier=2");
            _backend.Post("/_test/subscription?userName=blair.parent&tier=2");
        }

        /// <summary>
        /// GetService returns null for an unregistered type, so a missing registration fails only
        /// when the result is first used.
        /// </summary>
        internal static T Api<T>() => JaltaRix.Startup.ServiceProvider.GetService<T>();

        /// <summary>
        /// Parses the outbox JSON and takes the Code of the last element of its Sms array, which is
        /// the latest code recorded.
        /// </summary>
        internal static string LastCode(Backend backend) => (string)JObject.Parse(backend.Get("/_test/outbox"))["Sms"].Last["Code"];

        /// <summary>A fresh install signed in as alex, or as blair with the SMS code she is sent.</summary>
        internal static string SignIn(Backend backend, string name)
        {
            Session.Start(backend.Url);
            var screen = Session.LogIn(name + ".parent@example.test", name == "alex" ? "Alex-Pass-2026" : "Blair-Pass-2026");
            // Only a screen starting with the verification popup leads to code entry; any other
            // screen is returned as is.
            if (!screen.StartsWith("== VerifyCodePopup")) return screen;
            var code = LastCode(backend);
            // The code's characters are typed one by one at index 8 + i, so code[0] goes to 8 and
            // code[5] to 13; a code shorter than six characters throws.
            for (var i = 0; i < 6; i++) Session.Do($"type {8 + i} {code[i]}");
            return Session.Tap("button \"Verify\"");
        }

        private async Task SetUpCalling()
        {
            // Every calling test awaits this, but the early return limits the work to the first
            // call per backend.
            if (_setUpFor == _backend.Url) return;
            var setup = new CompleteCallingSetupRequest { EnablePhoneCalling = true, EnableVideoCalling = true };
            // Each SignIn changes the app's signed-in account, so the API calls after it run as
            // that account; the second account also verifies a number before completing setup.
            SignIn(_backend, "blair");
            Assert.True((await Api<CallingApiService>().CompleteCallingSetupAsync(setup)).Success);
            SignIn(_backend, "alex");
            await Api<MyAccountApiService>().SendVerificationCodeAsync(new SendVerificationCodeRequest { PhoneNumber = "+12025550142" });
            await Api<MyAccountApiService>().ConfirmVerificationCodeAsync(LastCode(_backend));
            Assert.True((await Api<CallingApiService>().CompleteCallingSetupAsync(setup)).Success);
            _setUpFor = _backend.Url;
        }

        /// <summary>From the app's start to the call history, past its one-time welcome.</summary>
        private string CallHistory(string name)
        {
            SignIn(_backend, name);
            Session.Tap("tap \"Calling\"");
            Session.Tap("button \"Get started\"");
            return Session.Do("wait 3");
        }

        [Fact]
        public async Task PhoneCall_WithoutMinutesThePageSaysSo_WithMinutesItReachesTheWaitingRoom()
        {
            await SetUpCalling();
            // The minutes start at zero to show the disabled start button. They are then raised to
            // 30, and the page is left with back and entered again before the call is started.
            _backend.Post("/_test/minutes?userName=alex.parent&minutes=0");
            CallHistory("alex");
            var start = Session.Tap(AppResources.StartPhoneCallCTA);
            Assert.Contains("label \"You have 0 Available Minutes\"", start);
            Assert.Contains("button \"Start phone call\" (disabled)", start);

            _backend.Post("/_test/minutes?userName=alex.parent&minutes=30");
            Session.Tap("tap (BackButton)");
            Session.Tap(AppResources.StartPhoneCallCTA);
            Session.Tap("button \"Start phone call\"");
            Session.Tap("button \"I agree\"");
            Assert.Contains("tap \"Waiting room\"", Session.Tap("button \"Start phone call\""));
        }

        [Fact]
        public async Task VideoCall_EndsInTheAppsCallCouldNotBeStartedMessage()
        {
            await SetUpCalling();
            _backend.Post("/_test/minutes?userName=alex.parent&minutes=30");
            CallHistory("alex");
            Session.Tap(AppResources.StartVideoCallCTA);

            Assert.Contains("The call could not be started.", Session.Tap("button \"Start video call\""));
            Session.Do("answer 1");
        }

        [Fact]
        public async Task CallHistory_UnansweredAndDeclinedVideoCallsAreMissed_AndEachCallsDetailsSayHowItEnded()
        {
            await SetUpCalling();
            var video = Api<VideoCallingApiService>();
            // Room creates a video room as whoever is signed in and returns its ID; End reports a
            // final status and action for a room ID.
            async Task<int> Room() => (await video.CreateRoomAsync(new CreateRoomRequest { Type = CallType.Video })).ItemID;
            // Each end as VideoCallManager reports it (UpdateCallAsync).
            Task End(int id, VideoCallStatus status, VideoCallAction action) =>
                video.UpdateCallAsync(new UpdateCallRequest { ItemID = id, CallType = CallType.Video, NewStatus = status, Action = action });
            SignIn(_backend, "alex");
            // The first two rooms end without anyone joining, one abandoned and one timed out.
            await End(await Room(), VideoCallStatus.Abandonned, VideoCallAction.abandon);
            await End(await Room(), VideoCallStatus.TimeOut, VideoCallAction.timeout);
            var joined = await Room();
            SignIn(_backend, "blair");
            await video.JoinRoomAsync(new JoinRoomRequest { JoinVideoCallItemID = joined });
            // Alex leaves after both joined; blair's manager reports it (OnParticipantDisconnected_Async).
            await End(joined, VideoCallStatus.RemoteIgnored, VideoCallAction.dropconnection);
            SignIn(_backend, "alex");
            var room = await Room();
            SignIn(_backend, "blair");
            // As MainNavigationPage declines a call the phone rang for.
            await video.UpdateVideoCallStatusAsync(new UpdateVideoCallStatusRequest { VideoCallId = room, NewStatus = VideoCallStatus.Declined });

            CallHistory("blair");
            // Newest first, before the other tests' calls.
            var rows = Session.Do("wait 2").Split('\n').Where(l => l.EndsWith(" call\"")).ToArray();
            // Row titles and details wording, in reverse order of room creation: the declined
            // room, the joined room, the timed-out room, then the abandoned room.
            var ends = new[] { ("Unanswered call", "Declined"), ("Incoming call", "Disconnected"), ("Unanswered call", "Unanswered"), ("Incoming call", "Dropped") };
            for (var i = 0; i < ends.Length; i++)
            {
                Assert.EndsWith($"\"{ends[i].Item1}\"", rows[i]);
                // The row's ID is the text between its first character and the first ']'; for
                // example, "[14] label ..." gives "14", which is then tapped to open that call's
                // details.
                Assert.Contains(ends[i].Item2 + " video call from", Session.Do("tap " + rows[i].Substring(1, rows[i].IndexOf(']') - 1)));
                Session.Do("back");
            }
        }

        [Fact]
        public async Task PhoneCallRecord_IsEmailedFromItsDetails()
        {
            await SetUpCalling();
            _backend.Post("/_test/minutes?userName=alex.parent&minutes=30");
            SignIn(_backend, "alex");
            // The API creates a calling session, so the history has an unanswered phone call row
            // whose details can be opened.
            Assert.True((await Api<CallingApiService>().CreateCallingSessionAsync(new NewSessionParam())).Success);
            CallHistory("alex");
            Session.Tap("label \"Unanswered call\"");
            // The option list must offer the email-recording choice as 2, which "answer 2" then
            // picks.
            Assert.Contains("2=\"" + AppResources.CallDetailsEmailRecording, Session.Do("tap 4"));
            Session.Do("answer 2");

            Assert.Contains("Success! Email sent.", Session.Tap("button \"Send\""));
            // Besides the success toast, the backend's outbox must hold a single-call report
            // email.
            Assert.Contains("SingleCallReport", _backend.Get("/_test/outbox"));
        }

        [Fact]
        public async Task BuyMinutes_ListsThePlans_AndBuyingShowsTheStoresRefusal()
        {
            await SetUpCalling();
            CallHistory("alex");
            Session.Tap(AppResources.StartPhoneCallCTA);
            // The add-minutes page must list a 100-minute plan; buying the first item must end in
            // the purchase error alert.
            Assert.Contains("label \"Add 100 minutes for", Session.Tap(AppResources.CallingAddMinutes));

            Assert.Contains("[alert] Purchase Error", Session.Tap("item 1"));
            Session.Do("answer 1");
        }
    }

    /// <summary>Calling setup from the start, for a parent with no phone number (its own backend).</summary>
    [Collection("Settings")]
    public class CallingSetupJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public CallingSetupJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void PhoneCallsSwitch_OpensNumberVerification_AndTheVerifiedNumberTurnsItOn()
        {
            // The subscription is posted inside the test, since this class's constructor only
            // stores the fixture.
            _backend.Post("/_test/subscription?userName=alex.parent&tier=2");
            CallingJobTests.SignIn(_backend, "alex");
            Session.Tap("tap \"Calling\"");
            Session.Tap("button \"Get started\"");
            // Tapping the phone calls switch from off must open number verification first.
            Assert.StartsWith("== CallingSetupVerifyPhoneNumber", Session.Tap("switch off"));
            Session.Type("label \"+1\"", "2025550142");
            Session.Tap("button \"" + AppResources.VerifyPhoneNumberSendCodeButtonText);
            var code = CallingJobTests.LastCode(_backend);
            for (var i = 0; i < 6; i++) Session.Do($"type {8 + i} {code[i]}");
            Session.Tap("button \"Verify\"");

            var setup = Session.Do("wait 4");
            Assert.StartsWith("== CallingSetupStepOnePage", setup);
            // Back on step one, the switch listed at index 7 must now be on.
            Assert.Contains("[7] switch on", setup);
        }
    }
}
