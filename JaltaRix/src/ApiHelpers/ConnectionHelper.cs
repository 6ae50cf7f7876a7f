/*
 * Guards a network call: if there is no connectivity, it shows the connection alert and then
 * throws NoConnectionException.
 */
using JaltaRix.CustomExceptions;

namespace JaltaRix.ApiHelpers;

public static class ConnectionHelper
{
    public static void PerformConnectionCheck()
    {
        if (!App.HasConnectivity())
        {
            App.ShowConnectionErrorAlert();
            throw new NoConnectionException();
        }
    }
}
