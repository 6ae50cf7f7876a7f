/*
 * Defines a popup page, based on BasePopupPage, whose constructor performs no setup.
 */
using JaltaRix.Controls.Pages;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Debug
{
    public partial class DebugPage : BasePopupPage
    {
        public DebugPage()
        {
        }
    }
}
