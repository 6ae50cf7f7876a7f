/*
 * Declares a SignalR client: set the hub, connect or disconnect asynchronously, and register
 * handlers by method name.
 */
using System;
using System.Threading.Tasks;
namespace JaltaRix.Interfaces
{
    public interface ISignalRService
    {
        void SetHub(string value);

        Task Connect();

        Task Disconnect();

        void OnMessageReceived(string methodName, Action<string> action);
    }
}
