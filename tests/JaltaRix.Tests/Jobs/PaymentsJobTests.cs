/*
 * Runs payments on the newer pages with two co-parent accounts that the constructor prepares once
 * per backend. Each account gets a tier 2 subscription and a verified payments customer, made
 * through MoneyTransferApiService for one account and through the identity form for the other.
 * Each also gets a bank account, linked by posting the bank-link form and verified with the
 * micro-deposit amounts read from the e-mail outbox. Amounts are typed as digits whose last two
 * are cents, so "2500" is $25.00. The second class checks the older payments page on its own
 * Backend fixture, where no payments account exists.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ALRITRA.Core.DTO.Dwolla.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using JaltaRix.Tests.App;
using Microsoft.Extensions.DependencyInjection;
using PhoneHost;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>Payments (the newer pages) on the phone host against the backend stand-in. Both co-parents get a
    /// verified payments account with a verified bank account through the app's own services and the bank-link page
    /// (posted as the browser posts it); blair, whose MFA payments require, pays and requests.</summary>
    [Collection("Settings")]
    public class PaymentsJobTests : IClassFixture<Backend>, IDisposable
    {
        /// <summary>
        /// A single client, shared by every instance, sends the bank-link form posts.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// xUnit creates a new instance for every test, so the backend URL whose accounts are
        /// already set up is kept in a static field; the setup runs again only for a different
        /// Backend.
        /// </summary>
        private static string _accountsOn;
        private readonly Backend _backend;

        public PaymentsJobTests(Backend backend)
        {
            _backend = backend;
            if (_accountsOn == backend.Url) return;
            _backend.Post("/_test/subscription?userName=alex.parent&tier=2");
            _backend.Post("/_test/subscription?userName=blair.parent&tier=2");
            // Each setup follows its own sign-in, because both the API calls and the form act for
            // whichever account is signed in.
            SignIn("alex.parent@example.test", "Alex-Pass-2026", mfa: false);
            SetUpPaymentsAccount("alex.parent@example.test", onTheForm: false).GetAwaiter().GetResult();
            SignIn("blair.parent@example.test", "Blair-Pass-2026", mfa: true);
            SetUpPaymentsAccount("blair.parent@example.test", onTheForm: true).GetAwaiter().GetResult();
            _accountsOn = backend.Url;
        }

        private void SignIn(string email, string password, bool mfa)
        {
            Session.Start(_backend.Url);
            var screen = Session.LogIn(email, password);
            // Only the account with MFA gets the texted-code popup at login.
            if (mfa) EnterCode(screen);
        }

        /// <summary>The last code texted, into the six entries of the code popup shown, then "Verify".</summary>
        private void EnterCode(string screen)
        {
            // The code is the last SMS in the outbox, read as six characters, one for each entry
            // counted from the first entry the screen lists.
            var code = JsonDocument.Parse(_backend.Get("/_test/outbox")).RootElement.GetProperty("Sms").EnumerateArray().Last().GetProperty("Code").GetString();
            var first = Session.Find(screen, "entry");
            for (var i = 0; i < 6; i++) Session.Do($"type {first + i} {code[i]}");
            Session.Tap("button \"Verify\"");
        }

        private async Task SetUpPaymentsAccount(string email, bool onTheForm)
        {
            var api = JaltaRix.Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            // The MFA account is verified through the Payments form; the other account's customer
            // is created and verified by a single API call, whose Success has to be true.
            if (onTheForm) VerifyIdentity();
            else Assert.True((await api.CreateAndVerifyCustomerAsync(new CreateCustomerRequest
            {
                FirstName = "Pat", LastName = "Morgan", Email = email, DateOfBirth = new DateTime(1985, 5, 5), Address1 = "100 Main St",
                City = "Springfield", State = "IL", PostalCode = "62701", Ssn = "1234", Type = "personal"
            })).Success);
            await api.UpdateCustomerExpressPayIntroLastViewedAsync();
            var link = (await api.GetLinkTokenAsync()).Value.LinkToken;
            var form = new FormUrlEncodedContent(new[] { KeyValuePair("accountHolder", "Pat Morgan"), KeyValuePair("bankName", "First Bank"), KeyValuePair("name", "Checking") });
            (await Http.PostAsync($"{_backend.Url}/StaticFiles/piav?a={AppSettings.AuthToken}&l={link}", form)).EnsureSuccessStatusCode();
            // The statement is the last e-mail starting with this address; every two-decimal
            // number in it is parsed with the invariant culture, so a dot is always the separator.
            var statement = JsonDocument.Parse(_backend.Get("/_test/outbox")).RootElement.GetProperty("Email").EnumerateArray().Last(e => e.GetString().StartsWith(email)).GetString();
            var amounts = Regex.Matches(statement, @"\d+\.\d\d").Select(m => decimal.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            // Single expects exactly one funding source, and the first two amounts found are sent
            // back as the micro-deposits.
            var bank = (await api.GetFundingSourcesAsync()).Value.Single();
            Assert.True((await api.VerifyMicroDepositAsync(new VerifyMicroDepositRequest { Id = bank.Id, ExternalId = bank.ExternalId, Amount1 = amounts[0], Amount2 = amounts[1] })).Success);
        }

        /// <summary>The Payments tab's identity form, the State chosen last; Verify takes the user on to express pay.</summary>
        private static void VerifyIdentity()
        {
            Session.Tap("tap \"Payments\"");
            Session.Tap("button \"Get started\"");
            Session.Type("label \"Address\"", "100 Main St");
            Session.Type("label \"City\"", "Springfield");
            Session.Type("label \"ZIP code\"", "62701");
            Session.Tap("date picker");
            Session.Do("pick 1985-05-05");
            // The phone entry has no label and is found by its placeholder on a fresh show.
            Session.Do($"type {Session.Find(Session.Do("show"), "entry \"123-456-7890\"")} 5555550123");
            Session.Type("label \"Last 4 digits", "1234");
            Session.Tap("checkbox");
            Session.Tap("tap \"Choose one\"");
            // Verify stays disabled while no State is chosen, which is why this check comes before
            // the pick.
            Assert.Contains("button \"Verify\" (disabled)", Session.Do("show"));
            Session.Do("pick IL");
            Assert.Contains("label \"Express pay\"", Session.Tap("button \"Verify\""));
        }

        /// <summary>A toast a test left goes by itself before the next start empties the popup stack.</summary>
        public void Dispose()
        {
            // xUnit calls Dispose after every test; the wait runs only when a popup is still on
            // the stack.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) Session.Do("wait 4");
        }

        private static System.Collections.Generic.KeyValuePair<string, string> KeyValuePair(string key, string value) => new(key, value);

        /// <summary>The Payments tab past its welcome: the bank accounts page before any payment, the payments list
        /// after; either offers paying and requesting.</summary>
        private static string OpenPayments()
        {
            Session.Tap("tap \"Payments\"");
            return Session.Tap("button \"Get started\"");
        }

        /// <summary>
        /// Pay and Request carry different labels on the two pages OpenPayments can land on; the
        /// larger of the two Find numbers is tapped, which picks the label that is present as long
        /// as Find gives a lower value for one it cannot find.
        /// </summary>
        private static string TapEither(string screen, string first, string second) =>
            Session.Do("tap " + Math.Max(Session.Find(screen, first), Session.Find(screen, second)));

        /// <summary>The money entry takes one key at a time, as a keyboard sends them.</summary>
        private static string TypeAmount(string digits)
        {
            // The entry is located once and each digit is typed in a separate call; only the last
            // screen is returned, or an empty string when digits is empty.
            var entry = Session.Find(Session.Do("show"), "entry = ");
            var screen = "";
            foreach (var digit in digits) screen = Session.Do($"type {entry} {digit}");
            return screen;
        }

        [Fact]
        public void SendPayment_AnAmountUnderTheLimitIsRefused_OneInsideIsSent()
        {
            SignIn("blair.parent@example.test", "Blair-Pass-2026", mfa: true);
            var page = TapEither(OpenPayments(), "button \"Pay\"", "button \"Payments pay\"");
            Assert.Contains("label \"You can send $10-$5000.\"", page);
            Session.Do($"type {Session.Find(page, "editor")} School shoes");

            // "500" is $5.00, below the $10 minimum, so Review is disabled; one more "0" makes
            // 5000, which is $50.00 and inside the range, so the first Review line no longer says
            // disabled.
            Assert.Contains("button \"Review payment\" (disabled)", TypeAmount("500"));
            Assert.DoesNotContain("(disabled)", TypeAmount("0").Split('\n').First(l => l.Contains("Review payment")));
            Assert.Contains("Confirm payment of", Session.Tap("button \"Review payment\""));
            Assert.Contains("label \"Payment sent!\"", Session.Tap("button \"Confirm payment of"));
        }

        [Fact]
        public void RequestPayment_ReachesTheCoparent()
        {
            SignIn("blair.parent@example.test", "Blair-Pass-2026", mfa: true);
            var page = TapEither(OpenPayments(), "button \"Request\"", "button \"Payments request\"");
            // "3000" is $30.00, which the outbox message to the co-parent shows as 30.00.
            TypeAmount("3000");
            Session.Do($"type {Session.Find(page, "editor")} Soccer camp");

            Assert.Contains("button \"Confirm request", Session.Tap("button \"Review request\""));
            Assert.Contains("label \"Request sent!\"", Session.Tap("button \"Confirm request"));
            Assert.Contains("alex.parent@example.test: Blair Morgan requests a payment of 30.00.", _backend.Get("/_test/outbox"));

            // Alex turns on the MFA payments require and pays it: the summary has the fee and total before Review.
            SignIn("alex.parent@example.test", "Alex-Pass-2026", mfa: false);
            // The other account has no MFA, so a phone number typed into the Payments entry
            // followed by Send code sets it up with the texted code.
            Session.Do($"type {Session.Find(OpenPayments(), "entry")} 2025550143");
            EnterCode(Session.Tap("button \"Send code\""));
            // The request row's tap target is the line two above its text in the screen text.
            Session.Do($"tap {Session.Find(Session.Do("show"), "Request from Blair Morgan") - 2}");
            // \D? allows one currency sign before each number; paying the request shows a 0.00 fee
            // and a 30.00 total.
            Assert.Matches("\"Service fee:\"\n\\[\\d+\\] label \"\\D?0\\.00\"\n.*\"Total:\"\n\\[\\d+\\] label \"\\D?30\\.00\"", Session.Tap("button \"Pay request\""));
        }

        [Fact]
        public void RequestPayment_TwoDigitsAreCents_OnAPhoneThatWritesDecimalCommas()
        {
            SignIn("blair.parent@example.test", "Blair-Pass-2026", mfa: true);
            CultureInfo culture = null;
            // The old culture is saved and de-DE, which writes a decimal comma, is set on the main
            // thread.
            OnTheMainThread(() => { culture = CultureInfo.CurrentCulture; CultureInfo.CurrentCulture = new CultureInfo("de-DE"); });
            try
            {
                var page = TapEither(OpenPayments(), "button \"Request\"", "button \"Payments request\"");
                TypeAmount("75");
                // 75 is $0.75, under the $10 a request needs.
                Assert.Contains("button \"Review request\" (disabled)", Session.Do($"type {Session.Find(page, "editor")} Soccer camp"));
            }
            finally
            {
                // finally puts the saved culture back even when the assertion fails, so later
                // tests see the culture they started with.
                OnTheMainThread(() => CultureInfo.CurrentCulture = culture);
            }
        }

        /// <summary>Runs action on the phone's main thread outside any async method, so a culture it sets stays.</summary>
        private static void OnTheMainThread(Action action)
        {
            // The caller blocks on done until the posted action has run on the main thread.
            using var done = new System.Threading.ManualResetEventSlim();
            UiThread.Post(() => { action(); done.Set(); });
            done.Wait();
        }

        [Fact]
        public void AccountDropdown_AnAccountPickedAsItIsMade_IsTheOneShown()
        {
            // As the bank-account pages fill their dropdown: options set and one picked right after it is made.
            JaltaRix.Rebrand.Xaml.Components.FormDropdown dropdown = null;
            OnTheMainThread(() =>
            {
                dropdown = new JaltaRix.Rebrand.Xaml.Components.FormDropdown
                {
                    Options = new System.Collections.ObjectModel.ObservableCollection<string> { "Checking", "Savings" }
                };
                dropdown.SetSelectedItem("Savings");
            });
            string shown = null;
            // PlaceholderLabelText is read on the main thread in a later post, after construction
            // and selection have both run.
            OnTheMainThread(() => shown = dropdown.PlaceholderLabelText);

            Assert.Equal("Savings", shown);
        }

        [Fact]
        public async Task ReviewedPayment_TakesTheFeeAndTotalOfGetPaymentTotal()
        {
            // Tier 1 applies to this test only; finally restores tier 2, the tier the constructor
            // gave this account for the other tests.
            _backend.Post("/_test/subscription?userName=blair.parent&tier=1");
            try
            {
                SignIn("blair.parent@example.test", "Blair-Pass-2026", mfa: true);
                // A first payment is free, so one is made before: the next costs the plan's flat fee, $0.99.
                var api = JaltaRix.Startup.ServiceProvider.GetService<MoneyTransferApiService>();
                var bank = (await api.GetFundingSourcesAsync()).Value.Single();
                await api.CreateTransferAsync(new CreateMoneyTransferRequest { Key = Guid.NewGuid(), Amount = 10m, SourceFundingSourceId = bank.Id, ExternalSourceFundingSourceId = bank.ExternalId, ExternalSourceCustomerId = "cus" });

                var page = TapEither(OpenPayments(), "button \"Pay\"", "button \"Payments pay\"");
                Session.Do($"type {Session.Find(page, "editor")} Rent share");
                // "2500" is $25.00, and adding the $0.99 fee gives a shown total ending in 25.99;
                // the Confirm button carries the same figure.
                Assert.Contains("25.99\"", TypeAmount("2500"));
                Assert.Matches("button \"Confirm payment of \\D?25\\.99\"", Session.Tap("button \"Review payment\""));
            }
            finally
            {
                _backend.Post("/_test/subscription?userName=blair.parent&tier=2");
            }
        }

        [Fact]
        public void ReviewedPayment_ForALaterDay_IsScheduled_MonthlyOneRecurs()
        {
            SignIn("blair.parent@example.test", "Blair-Pass-2026", mfa: true);
            var page = TapEither(OpenPayments(), "button \"Pay\"", "button \"Payments pay\"");
            Session.Do($"type {Session.Find(page, "editor")} Rent");
            TypeAmount("2500");
            Session.Tap("date picker");
            // A date three days ahead turns the payment into a scheduled one.
            Session.Do("pick " + DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));

            Assert.Contains("label \"Confirm my scheduled payment\"", Session.Tap("button \"Review payment\""));
            // The review is closed and the form's switch turned off, after which the review asks
            // to confirm recurring payments instead.
            Session.Tap("tap (CloseButtonLayout)");
            Session.Tap("switch off");
            Assert.Contains("label \"Confirm my recurring payments\"", Session.Tap("button \"Review payment\""));
            Assert.Contains("label \"Payment scheduled!\"", Session.Tap("button \"Confirm payment of"));
        }
    }

    /// <summary>The older payments page, reached through the older UI's menu, for a user with no payments account yet
    /// (its own backend).</summary>
    [Collection("Settings")]
    public class OlderPaymentsJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public OlderPaymentsJobTests(Backend backend) => _backend = backend;

        [Fact]
        public void LandingPage_NoPaymentsAccount_ShowsTheWelcome()
        {
            // This class has its own Backend fixture, which PaymentsJobTests' constructor never
            // sets up, so the signed-in user has no payments account.
            Session.SignInSubscribed(_backend);
            Session.Tap("button \"Get started\"");
            Session.Tap("tap \"Menu\"");
            Session.Tap("switch on");
            Session.Do("menu");
            Session.Tap("tap \"My Communications\"");

            Assert.Contains("label \"Welcome to Accountable Payments\"", Session.Tap("tap \"Accountable Payments\""));
        }
    }
}
