/*
 * Five states numbered by order: Loading = 0 to Welcome = 4.
 */
namespace JaltaRix.Rebrand.Xaml.Controls
{
    public enum PageState
    {
        Loading,
        Loaded,
        Disconnected,
        Error,
        Welcome,
    }
}
