/*
 * Lists three settings modes, with Development as the default zero value.
 */
namespace JaltaRix
{
    public enum SettingsMode
    {
        Development,
        Production,
        TestFlight
    }
}
