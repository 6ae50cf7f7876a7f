// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    /// <summary>How a popup's content comes in and goes out: Preparing before it is shown, Appearing and
    /// Disappearing around its time on the stack, Disposing once it has left.</summary>
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);

        void Disposing(View content, PopupPage page);

        Task Appearing(View content, PopupPage page);

        Task Disappearing(View content, PopupPage page);
    }
}
