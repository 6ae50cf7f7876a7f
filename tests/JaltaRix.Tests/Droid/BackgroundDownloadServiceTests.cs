using System.Threading.Tasks;
using Android.App;
using JaltaRix.Droid.Implementations;
using JaltaRix.XamarinCore.Interfaces;
using Xamarin.Forms;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>The head's download service: one download at a time, handed to the system DownloadManager stand-in.</summary>
    [Collection("Settings")]
    public class BackgroundDownloadServiceTests
    {
        [Fact]
        public async Task OneDownloadAtATime_UntilTheCompletionIsReported()
        {
            // Forms, the read-permission implementation and an activity for Essentials are set up
            // before the service is created.
            PhoneHost.Phone.InitForms();
            DependencyService.Register<IReadImagesVideoPermission, ReadImagesVideoPermission>();
            Xamarin.Essentials.Platform.Init(new Activity(), null);
            var service = new BackgroundDownloadService();

            Assert.True(await service.StartDownloadAttachmentAsync("https://files.example/a.pdf", "Report #1.pdf", 7, 3, false));
            // A different URL and file are still refused, so the limit is one download overall,
            // not one per file.
            Assert.False(await service.StartDownloadFileFromUrlAsync("https://files.example/b.pdf", "b.pdf"));

            // After the completion report, the same request that was refused now succeeds.
            service.SetDownloadTaskComplete();
            Assert.True(await service.StartDownloadFileFromUrlAsync("https://files.example/b.pdf", "b.pdf"));
        }
    }
}
