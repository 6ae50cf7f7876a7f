// Stands in for Rg.Plugins.Popup, which no registry here serves.
// The platform start (Popup.Init with the Android activity) belongs to the Android head's stand-ins.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// The phone's back button. With popups shown, the top one is asked (its OnBackButtonPressed) and, unless
        /// it keeps the press, removed; returns true. With none, backPressedHandler runs; returns false.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top != null)
            {
                if (!top.SendBackButtonPressed())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (PopupNavigation.Instance.PopupStack.Contains(top))
                        {
                            await PopupNavigation.Instance.RemovePageAsync(top);
                        }
                    });
                }

                return true;
            }

            backPressedHandler?.Invoke();
            return false;
        }
    }
}
