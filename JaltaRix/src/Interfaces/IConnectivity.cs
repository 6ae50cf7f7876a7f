/*
 * Declares a single check reporting whether the device currently has internet access.
 */
namespace JaltaRix.Interfaces
{
    public interface IConnectivity
    {
        bool HasInternetAccess();
    }
}
