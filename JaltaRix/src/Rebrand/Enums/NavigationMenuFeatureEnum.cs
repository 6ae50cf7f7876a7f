/*
 * Lists navigation menu entries, numbered upward from Messaging at zero to NavigationMenu at
 * thirteen.
 */
namespace JaltaRix.Rebrand.Enums;

public enum NavigationMenuFeatureEnum
{
    Messaging = 0,
    Calling,
    Calendar,
    Payments,
    Attachments,
    InfoLibrary,
    Records,
    Journal,
    Vault,
    Settings,
    HelpCenter,
    ContactUs,
    SignOut,
    NavigationMenu
}
