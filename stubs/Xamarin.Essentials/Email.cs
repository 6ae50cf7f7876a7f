// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
    }

    /// <summary>Opens the phone's mail app with a new message (written to DeviceHost.Activity).</summary>
    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            DeviceHost.Record($"email to: {string.Join("; ", message?.To ?? new List<string>())}");
            return Task.CompletedTask;
        }
    }
}
