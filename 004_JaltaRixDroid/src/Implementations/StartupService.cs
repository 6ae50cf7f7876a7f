using Towel;
using JaltaRix.Interfaces;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace JaltaRix.Droid.Implementations
{
    public class StartupService : IStartupService
    {
        /// <summary>
        /// Forwards to the current MainActivity instance; calling before it exists fails.
        /// </summary>
        public void InitPopupPlugin()
        {
            MainActivity.CurrentInstance.InitPopupPlugin();
        }
    }
}
