/*
 * Two positions numbered by order: Left = 0 and Right = 1.
 */
namespace JaltaRix.ViewModels.Communication.Messaging
{
    public enum ListViewPosition
    {
        Left,
        Right,
    }
}
