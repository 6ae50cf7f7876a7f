// Stands in for Xamarin.CommunityToolkit, which no registry here serves.
// The layout states VaultPage.4 compares against (None, Loading, Done).
namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum LayoutState
    {
        None,
        Loading,
        Done
    }
}
