/*
 * Contract for registering under a tag and for unregistering one or all registrations, each
 * awaitable.
 */
using System.Threading.Tasks;

namespace JaltaRix
{
	public interface IAzureHubRegister
	{
		Task RegisterAsync(string tag);
		Task UnregisterAsync();
		Task UnregisterAllAsync();
	}
}
