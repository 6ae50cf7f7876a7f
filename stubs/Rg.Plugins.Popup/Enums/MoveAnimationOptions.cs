// Stands in for Rg.Plugins.Popup, which no registry here serves.
namespace Rg.Plugins.Popup.Enums
{
    /// <summary>Where a popup's content comes in from or goes out to (the app uses these three).</summary>
    public enum MoveAnimationOptions
    {
        Center,
        Right,
        Bottom
    }
}
