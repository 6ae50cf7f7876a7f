using JaltaRix.Tests.App;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>Messaging as a user works it on the phone host, against the backend stand-in.</summary>
    [Collection("Settings")]
    public class MessagingJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public MessagingJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void SignedIn_TheWelcomeThreadIsListed_AndAReplySentFromItsChatShowsInIt()
        {
            Assert.StartsWith("== MessagingHistoryPage", Session.SignInSubscribed(_backend));
            Assert.Contains("label \"Welcome\"", Session.Tap("button \"Get started\""));
            var chat = Session.Tap("row 1");
            Assert.StartsWith("== ChatPage", chat);
            Session.Do("type " + Session.Find(chat, "editor ") + " See you Friday");

            Assert.Contains("label \"See you Friday\"", Session.Tap("button \"Send\""));
        }
    }
}
