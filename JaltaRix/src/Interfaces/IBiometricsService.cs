/*
 * Contract for checking whether biometrics can be used, then authenticating asynchronously with a
 * boolean result.
 */
using System.Threading.Tasks;

namespace JaltaRix.Interfaces
{
    public interface IBiometricsService
    {
        bool CanAuthenticate();
        Task<bool> Authenticate();
    }
}
