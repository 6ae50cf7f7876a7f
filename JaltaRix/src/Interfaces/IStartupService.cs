/*
 * Declares one platform startup hook that initializes the popup plugin.
 */
namespace JaltaRix.Interfaces
{
    public interface IStartupService
    {
        void InitPopupPlugin();
    }
}
