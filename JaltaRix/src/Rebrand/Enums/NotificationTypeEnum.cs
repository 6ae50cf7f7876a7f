/*
 * Defines two notification styles: Notify, the zero default, and Success.
 */
namespace JaltaRix.Rebrand.Enums;

public enum NotificationTypeEnum
{
    Notify = 0,
    Success
}
