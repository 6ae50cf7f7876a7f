using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.Models.InfoLibrary;
using ALRITRA.Core.DTOs.Login.Results;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Services.Api;
using PhoneHost;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace JaltaRix.Tests.App
{
    /// <summary>The app's API layer against the backend stand-in (stubs/ApiServer), through the services Startup builds.
    /// In the "Settings" collection, as it shares the stored settings with StartupTests.</summary>
    [Collection("Settings")]
    public class ApiJobTests : IClassFixture<Backend>
    {
        public ApiJobTests(Backend backend)
        {
            Preferences.Clear(null);
            Preferences.Set(PreferenceKeys.ApiBaseUrl, backend.Url);
            // As the phone head starts the app (MainActivity.OnCreate): settings, its crash reporter and connectivity, App.
            Startup.Init();
            DependencyService.Register<IConnectivity, PhoneConnectivity>();
            DependencyService.Register<IRaygunService, PhoneCrashReports>();
            Startup.ServiceProvider.GetService<JaltaRix.App>();
        }

        /// <summary>The login steps DoInitialLoginFlowAsync takes up to the account type (the rest is navigation).</summary>
        private static async Task<LoginManager> LogIn(string password)
        {
            var login = Startup.ServiceProvider.GetService<LoginManager>();
            Assert.True(await login.CreateAndValidateLoginRequestAsync("alex.parent@example.test", password));
            await login.CreateLoginAttemptAsync();
            Assert.True(login.HandleLoginResponse(await login.PerformLoginAttemptAsync()));
            Assert.True(await login.DetermineLoginAccountType());
            return login;
        }

        [Fact]
        public async Task LogIn_StoresTheAuthToken_AndAWrongPasswordGivesInvalidCredential()
        {
            var login = await LogIn("Alex-Pass-2026");
            Assert.NotEqual(LoginResultAccountType.Invalid, login.CurrentLoginAttempt.LoginAccountType);
            Assert.Equal(login.CurrentLoginAttempt.LoginResult.AuthTokenMobile.AuthToken, AppSettings.AuthToken);

            login = await LogIn("wrong-password");
            Assert.Equal(LoginResultError.InvalidCredential, login.CurrentLoginAttempt.LoginResultError);
            Assert.Equal(LoginResultAccountType.Invalid, login.CurrentLoginAttempt.LoginAccountType);
        }

        [Fact]
        public async Task AfterLogIn_ACreatedEvent_IsInTheCalendarPagesRange()
        {
            await LogIn("Alex-Pass-2026");
            var calendar = Startup.ServiceProvider.GetService<CalendarApiService>();

            // The new-event form's values, sent as CreateOrEditEventPage.CreateEventRequestFromForm sends them.
            var form = new CreateOrEditEventPageViewModel().FormEvent;
            form.Subject = "Dentist";
            var created = await calendar.CreateEventAsync(new CreateEventRequest
            {
                CreatedInTimeZone = TimeZoneInfo.Local.Id, Subject = form.Subject, Notes = form.Notes, Color = form.Color,
                IsAllDay = form.IsAllDay, StartTimeTicks = form.StartTime.Ticks.ToString(), EndTimeTicks = form.EndTime.Ticks.ToString()
            });
            Assert.True(created.Success);

            // The month range CalendarNavigationPage.GetViewModelDataFromApi_Async asks for.
            var page = new CalendarNavigationPageViewModel(DateTime.Now);
            var range = await calendar.GetEventsForRangeAsync(new GetEventsForRangeRequest(
                TimeZoneInfo.ConvertTimeToUtc(page.NavigationStartDateTime.Date).Ticks.ToString(),
                TimeZoneInfo.ConvertTimeToUtc(page.NavigationEndDateTime.Date.Add(new TimeSpan(23, 59, 59))).Ticks.ToString()));

            Assert.True(range.Success);
            Assert.Contains(range.Value.Events, e => e.ItemID == created.Value.EventID && e.Subject == "Dentist");
        }

        [Fact]
        public async Task AfterLogIn_ACreatedJournalEntry_IsInTheJournalList()
        {
            await LogIn("Alex-Pass-2026");
            var journal = Startup.ServiceProvider.GetService<JournalApiService>();

            // JournalEditorPage.CreateJournalEntryAsync sends the trimmed text and title; JournalPage lists the entries.
            var created = await journal.InsertJournalEntryAsync("Pickup went fine.", "Friday pickup");
            Assert.True(created.Success);
            var entries = await journal.GetJournalEntriesAsync();

            Assert.True(entries.Success);
            Assert.Contains(entries.Value, e => e.ItemID == created.Value && e.Title == "Friday pickup" && e.Message == "Pickup went fine.");
        }

        [Fact]
        public async Task AfterLogIn_ACardCreatedInANewTab_IsInThatTabsCardList()
        {
            await LogIn("Alex-Pass-2026");
            var library = Startup.ServiceProvider.GetService<InfoLibraryApiService>();

            // AddNewTabPopup's tab, found by name as InfoLibraryPage does; then CreateCardPage.CreateCardRequestFromForm's card.
            Assert.True((await library.CreateTabAsync(new CreateTabRequest { Name = "School" })).Success);
            var tab = (await library.GetTabsAsync()).Value.First(t => t.Name == "School");
            var created = await library.CreateCardAsync(new CreateCardRequest
            {
                Title = "Teacher", TabID = tab.ItemID, Shared = false,
                Fields = new() { new CreateFieldRequest { Type = InfoLibraryFieldType.Name, Content = "Ms. Reyes" } }
            });
            Assert.True(created.Success);
            var cards = await library.GetAllCardsAsync(new GetAllCardsRequest { TabID = tab.ItemID, SearchTerm = string.Empty });

            Assert.True(cards.Success);
            Assert.Contains(cards.Value, c => c.Title == "Teacher" && c.TabID == tab.ItemID);
        }
    }
}
