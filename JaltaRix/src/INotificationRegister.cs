/*
 * Contract with paired calls to register and unregister for remote notifications.
 */
namespace JaltaRix
{
	public interface INotificationRegister
	{
		void RegisterForRemoteNotifications();
		void UnRegisterForRemoteNotifications();
	}
}
