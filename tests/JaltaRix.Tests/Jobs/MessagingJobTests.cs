/*
 * Drives the app through a scripted phone session as a signed-in, subscribed user against the
 * shared Backend fixture, then asserts on screen text. Session.Tap and Session.Do each return the
 * rendered screen as text. A screen's header line starts with "==" and each element is numbered,
 * so tests locate an element with Session.Find and address it by its number in commands such as
 * "type N text" or "tap N". Tests in the "Settings" collection don't run in parallel with each
 * other.
 */
using System.Linq;
using JaltaRix.Tests.App;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>Messaging as a user works it on the phone host, against the backend stand-in.</summary>
    [Collection("Settings")]
    public class MessagingJobTests : IClassFixture<Backend>
    {
        /// <summary>
        /// One Backend instance is created for this class and shared by both tests through
        /// IClassFixture.
        /// </summary>
        private readonly Backend _backend;

        public MessagingJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void SignedIn_TheWelcomeThreadIsListed_AndAReplySentFromItsChatShowsInIt()
        {
            // Signing in lands on the messaging history page, checked by the header line that
            // starts the returned screen text.
            Assert.StartsWith("== MessagingHistoryPage", Session.SignInSubscribed(_backend));
            Assert.Contains("label \"Welcome\"", Session.Tap("button \"Get started\""));
            // The first row is the thread just listed, the Welcome one.
            var chat = Session.Tap("row 1");
            Assert.StartsWith("== ChatPage", chat);
            // Find gives the number of the chat's editor element, and "type N text" enters the
            // reply into it.
            Session.Do("type " + Session.Find(chat, "editor ") + " See you Friday");

            Assert.Contains("label \"See you Friday\"", Session.Tap("button \"Send\""));
        }

        [Fact]
        public void AVaultFileSentWithAReply_IsNotSentAgainWithTheNextReply()
        {
            Session.SignInSubscribed(_backend);
            Session.Tap("button \"Get started\"");
            Session.Tap("tap \"Menu\"");
            Session.Tap("label \"Vault\"");
            Session.Tap("button \"Continue\"");
            // The file is queued before Upload is tapped, so the picker that Upload opens returns
            // it.
            Session.SetNextPickedFile("school-form.txt");
            Session.Tap("button \"Upload\"");
            Session.Do("answer 1");
            Session.Do("wait 3");

            Session.Tap("tap \"Messaging\"");
            var chat = Session.Tap("row 1");
            var picker = Session.Tap("tap (VaultAttachmentButton)");
            // The selectable element sits one number before the file's label, so this picks the
            // vault file as the attachment.
            chat = Session.Do("tap " + (Session.Find(picker, "label \"school-form.txt\"") - 1));
            Session.Do("type " + Session.Find(chat, "editor ") + " The school form");
            chat = Session.Tap("button \"Send\"");
            Session.Do("type " + Session.Find(chat, "editor ") + " Signed already");
            chat = Session.Tap("button \"Send\"");

            Assert.Contains("label \"Signed already\"", chat);
            // Exactly one line holds the file's label, so the attachment belongs only to the first
            // reply and was not sent again with the second.
            Assert.Single(chat.Split('\n').Where(l => l.Contains("label \"school-form.txt\"")));
        }
    }
}
