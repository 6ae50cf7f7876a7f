// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The phone's clipboard; what is copied is written to DeviceHost.Activity.</summary>
    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            DeviceHost.Record($"clipboard: {text}");
            return Task.CompletedTask;
        }
    }
}
