// Stands in for Rg.Plugins.Popup, which no registry here serves.
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>The popup stack: pages shown over the main page, the last one on top.</summary>
    public interface IPopupNavigation
    {
        /// <summary>The pages on the stack, bottom first (a live read-only view).</summary>
        ReadOnlyCollection<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}
