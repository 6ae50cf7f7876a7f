/*
 * Declares push registration and unregistration in sync and async forms, a separate VoIP pair, and
 * a registration lookup that returns a string.
 */
using System.Threading.Tasks;
namespace JaltaRix
{
    public interface IPushNotificationService
    {
        Task<bool> Register_Async();
        Task<bool> ResetAndRegister_Async();
        bool Unregister();
        Task<bool> UnregisterAsync();
        bool RegisterVoip();
        bool UnregisterVoip();
        string GetRegistration();
    }
}
