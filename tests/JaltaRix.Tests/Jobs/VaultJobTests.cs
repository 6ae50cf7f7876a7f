/*
 * Works the vault and the records screens through a scripted phone session, both in the newer and
 * the older UI, and asserts on the screen text each command returns. Restart rebuilds the app in
 * place with settings kept, so tests can check what survives a new process. The older-UI tests
 * switch that UI on through NewOlderVaultFolder and switch it off again at their end. After and
 * Lines search the numbered screen text for elements and matching lines.
 */
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Resx;
using JaltaRix.Tests.App;
using PhoneHost;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>The vault and records as a user works them on the phone host, against the backend stand-in.</summary>
    [Collection("Settings")]
    public class VaultJobTests : IClassFixture<Backend>
    {
        /// <summary>
        /// Shared across this class's tests through IClassFixture; Records also reads the backend's
        /// outbox from it.
        /// </summary>
        private readonly Backend _backend;

        public VaultJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void AnUploadedFileAndANewFolder_AreListedOnce_AfterARestart()
        {
            SignIn();
            Session.Tap("tap \"Menu\"");
            Session.Tap("label \"Vault\"");
            Session.Tap("button \"Continue\"");

            // Queued before Upload so the file picker returns this file; "answer 1" then takes the
            // first choice of the prompt that follows.
            Session.SetNextPickedFile("vault-upload.txt");
            Session.Tap("button \"Upload\"");
            Session.Do("answer 1");
            Session.Tap("button \"New folder\"");
            // Element 4 is the name entry of the new-folder form; the same number is used for the
            // rename below.
            Session.Do("type 4 Receipts");
            Session.Tap("button \"Save\"");
            Session.Do("wait 4");
            // After the restart, each item is checked to be listed exactly once, so the upload and
            // folder show up and are not duplicated.
            Restart();
            Session.Tap("tap \"Menu\"");
            var vault = Session.Tap("label \"Vault\"");

            Assert.Single(Lines(vault, "label \"vault-upload.txt\""));
            Assert.Single(Lines(vault, "label \"Receipts\""));

            // A file trashed from its folder goes back there from the trash, with no "Restore To Vault Home" question.
            Session.Do("tap " + (Session.Find(vault, "label \"Receipts\"") - 1));
            Session.SetNextPickedFile("receipt.txt");
            Session.Tap("button \"Upload\"");
            Session.Do("answer 1");
            Session.Do("wait 3");
            Session.Tap("tap (VaultItemOptionsIcon)");
            // Answers are given with the app's own resource strings, so the test follows the text
            // of the action sheet and the trash prompt.
            Session.Do("answer " + AppResources.VaultItemActionSheetTrash);
            Session.Do("answer " + AppResources.VaultTrashPromptButton);
            Session.Do("wait 4");
            Session.Tap("label \"Trash\"");
            Session.Tap("tap (VaultItemOptionsIcon)");
            var restored = Session.Do("answer Restore");
            Assert.DoesNotContain("Restore To Vault Home", restored);
            // The toast text follows directly after the quoted file name in the screen text.
            Assert.Contains("\"receipt.txt\"" + AppResources.VaultRestoredToast, restored);
            Session.Do("wait 3");
            // Going back from the trash shows the folder the file was trashed from, with the file
            // listed in it again.
            Assert.Contains("label \"receipt.txt\"", Session.Do("back"));
        }

        [Fact]
        public void AFolderWithADotInItsName_IsRenamedToTheNameTypedIn()
        {
            SignIn();
            Session.Tap("tap \"Menu\"");
            Session.Tap("label \"Vault\"");
            Session.Tap("button \"Continue\"");
            Session.Tap("button \"New folder\"");
            // The dot is in the middle of the name, so a rename that kept the part after the last
            // dot as an extension would show up below.
            Session.Do("type 4 School 2025.26");
            Session.Tap("button \"Save\"");
            Session.Do("wait 4");
            var vault = Session.Tap("tap (BackButton)");

            // The folder's options element is three numbers after its label.
            Session.Do("tap " + (Session.Find(vault, "label \"School 2025.26\"") + 3));
            Session.Do("answer Edit");
            Session.Do("type 4 Old school");
            Session.Tap("button \"Save\"");
            Session.Do("wait 4");

            var renamed = Session.Do("show");
            Assert.Single(Lines(renamed, "label \"Old school\""));
            // A leftover ".26" suffix would mean the rename treated part of the old name as an
            // extension.
            Assert.DoesNotContain("Old school.26", renamed);
        }

        [Fact]
        public void OlderUi_AFolderOpens_AndAnUploadedFile_IsListedAfterARestart()
        {
            var root = NewOlderVaultFolder("Report cards");
            var folder = Session.Do("tap " + (Session.Find(root, "label \"Report cards\"") - 1));
            // Opening the folder pushes a page, so two pages are behind it in the navigation
            // stack.
            Assert.StartsWith("== VaultNavigationPage \"Vault\" (back: 2 pages)", folder);
            Assert.Contains("label \"Folder is empty.\"", folder);
            Session.Do("back");

            Session.SetNextPickedFile("older-vault.txt");
            Session.Tap("toolbar \"File: plus.png\"");
            Session.Tap("tap \"Upload\"");
            Restart();
            Session.Do("menu");
            var vault = Session.Tap("tap \"Vault\"");

            Assert.Single(Lines(vault, "label \"older-vault.txt\""));
            Session.Do("menu");
            // Turns the older UI back off, since settings carry on between tests.
            Session.Tap("switch off");
        }

        [Fact]
        public void OlderUi_EmptyTrash_LeavesNothingInTheTrash_EvenAfterASort()
        {
            var root = NewOlderVaultFolder("Old papers");
            // The element two after the folder's label opens the choices that include Remove.
            Session.Do("tap " + (Session.Find(root, "label \"Old papers\"") + 2));
            Session.Tap("tap \"Remove\"");
            Session.Do("answer 1");
            Session.Tap("tap (TrashButton)");
            Session.Tap("button \"Empty Trash\"");
            Session.Do("answer 1");
            // Sorting by Name and then by Date added re-renders the trash, which must stay empty
            // after being emptied.
            Session.Tap("tap \"Name\"");
            var trash = Session.Tap("tap \"Date added\"");

            Assert.Contains("label \"Trash is empty.\"", trash);
            Assert.DoesNotContain("Old papers", trash);
            Assert.Contains("button \"Empty Trash\" (disabled)", trash);
            Session.Do("back");
            Session.Do("menu");
            Session.Tap("switch off");
        }

        [Fact]
        public void Records_GoToTheAddressTypedIn_AndABadAddressIsRefused()
        {
            SignIn();
            Session.Tap("tap \"Menu\"");
            Session.Tap("label \"Unalterable Records\"");
            Session.Tap("button \"Get started\"");
            var screen = Session.Do("show");
            // Searching starts from the Calendar label, so the first Email entry after it is the
            // one in that record's section, and the Send button is the first one after that entry.
            var email = After(screen, Session.Find(screen, "label \"Calendar\""), "entry \"Email\"");
            var send = After(screen, email, "button \"Send record\"");

            Session.Do($"type {email} not-an-address");
            // The malformed address is refused with an Invalid Email alert, which "answer 1"
            // dismisses.
            Assert.Contains("Invalid Email", Session.Do($"tap {send}"));
            Session.Do("answer 1");
            Session.Do($"type {email} lawyer@example.test");

            Assert.Contains("emailed to: lawyer@example.test", Session.Do($"tap {send}"));
            // The backend's outbox lists each sent record as address and report name, so this
            // shows the send reached it.
            Assert.Contains("lawyer@example.test: calendarReport", _backend.Get("/_test/outbox"));
            Session.Tap("button \"Send more PDF Records\"");
        }

        private void SignIn()
        {
            Session.SignInSubscribed(_backend);
            Session.Tap("button \"Get started\"");
        }

        /// <summary>The app started again on the same install (settings and saved session kept) in a new process,
        /// which has no upload manager yet.</summary>
        private static void Restart()
        {
            // The upload manager is cleared as a new process would have it, and
            // Application.Current is cleared so Program.Start builds a fresh app. Both are done on
            // the UI thread, then User.Settle waits before the next command.
            JaltaRix.App.VaultUploadManager = null;
            UiThread.Invoke(() =>
            {
                Xamarin.Forms.Application.Current = null;
                Program.Start();
                return Task.CompletedTask;
            });
            User.Settle(20);
        }

        /// <summary>Signs in, switches to the older UI, opens its vault and adds a folder there; gives the vault.</summary>
        private string NewOlderVaultFolder(string name)
        {
            SignIn();
            Session.Tap("tap \"Menu\"");
            Session.Tap("switch on");
            Session.Do("menu");
            Session.Tap("tap \"Vault\"");
            Session.Tap("tap \"Skip Intro\"");
            Session.Tap("toolbar \"File: plus.png\"");
            Session.Tap("tap \"Folder\"");
            // Answers the name prompt with its first choice and the typed name, and returns the
            // vault screen that results.
            return Session.Do("answer 1 " + name);
        }

        /// <summary>The number of the first element after element n whose line holds text.</summary>
        private static int After(string screen, int n, string text)
        {
            // The loop has no bound of its own: it ends by returning a match, or by the assertion
            // failing once no line is numbered i, which dumps the screen. For example, with n = 7
            // and lines [8] label and [9] entry "Email", it returns 9.
            for (var i = n + 1; ; i++)
            {
                var line = screen.Split('\n').FirstOrDefault(l => l.StartsWith($"[{i}] "));
                Assert.True(line != null, $"no \"{text}\" after [{n}]:\n{screen}");
                if (line.Contains(text)) return i;
            }
        }

        /// <summary>
        /// Gives every line of the screen holding the text; tests use Assert.Single on it to prove
        /// an item is listed once.
        /// </summary>
        private static string[] Lines(string screen, string text) => screen.Split('\n').Where(l => l.Contains(text)).ToArray();
    }
}
