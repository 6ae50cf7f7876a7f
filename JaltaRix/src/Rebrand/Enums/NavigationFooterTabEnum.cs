/*
 * Lists the footer tabs, numbered zero to five in order, with Journal after Menu.
 */
namespace JaltaRix.Rebrand.Enums;

public enum NavigationFooterTabEnum
{
    Messages = 0,
    Calling,
    Calendar,
    Payments,
    Menu,
    Journal
}
