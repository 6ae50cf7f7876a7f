// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System;
using Rg.Plugins.Popup.Contracts;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>The app's one popup stack.</summary>
    public static class PopupNavigation
    {
        private static IPopupNavigation _instance;

        public static IPopupNavigation Instance => _instance ??= new PopupNavigationImpl();

        public static void SetInstance(IPopupNavigation instance)
        {
            _instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }
    }
}
