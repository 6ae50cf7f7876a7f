/*
 * Declares the removal of a single notification, identified by its integer ID.
 */
namespace JaltaRix;

public interface IClearNotificationService
{
	void ClearNotificationByID(int notificationID);
}
