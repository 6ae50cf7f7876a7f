using System.Linq;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.Models.InfoLibrary;
using JaltaRix.Services.Api;
using JaltaRix.Tests.App;
using Microsoft.Extensions.DependencyInjection;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace JaltaRix.Tests.Jobs
{
    /// <summary>Pages of the older look, opened as their callers open them (SidebarPage, AttachmentsPage), on the
    /// phone host against the backend stand-in.</summary>
    [Collection("Settings")]
    public class OldLookJobTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;

        public OldLookJobTests(Backend backend) => _backend = backend;

        private static string Open(System.Func<Page> page)
        {
            UiThread.Invoke(() => { Application.Current.MainPage = new NavigationPage(page()); return Task.CompletedTask; });
            User.Settle(5);
            return Session.Do("show");
        }

        [Fact]
        public async Task InfoLibrary_ListsTheUsersCard_AndATapOpensIt()
        {
            Session.SignInSubscribed(_backend);
            var library = JaltaRix.Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            await library.CreateTabAsync(new CreateTabRequest { Name = "Doctors" });
            var tab = (await library.GetTabsAsync()).Value.First(t => t.Name == "Doctors");
            await library.CreateCardAsync(new CreateCardRequest
            {
                Title = "Pediatrician", TabID = tab.ItemID, Shared = false,
                Fields = new() { new CreateFieldRequest { Type = InfoLibraryFieldType.Name, Content = "Dr. Okafor" } }
            });

            Assert.Contains("label \"Pediatrician\"", Open(() => new JaltaRix.Pages.InfoLibrary.InfoLibraryPage()));
            Assert.Contains("label \"Dr. Okafor\"", Session.Tap("label \"Pediatrician\""));
        }

        [Fact]
        public void VaultItemSelect_TheSortChosenInThePopover_IsThePagesSort()
        {
            Session.SignInSubscribed(_backend);
            Assert.Contains("tap \"Name\"", Open(() => new JaltaRix.Views.Vault.VaultItemSelectPage()));
            Session.Tap("tap \"Name\"");

            Assert.Contains("tap \"Date\"", Session.Tap("tap \"Date added\""));
        }
    }
}
