/*
 * Forwards popup plugin setup to the current MainActivity instance, and is registered for
 * Xamarin.Forms DependencyService lookup.
 */
using JaltaRix.Interfaces;
using Xamarin.Forms;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.StartupService))]
namespace JaltaRix.Droid.Implementations
{
    public class StartupService : IStartupService
    {
        public void InitPopupPlugin()
        {
            MainActivity.CurrentInstance.InitPopupPlugin();
        }
    }
}
