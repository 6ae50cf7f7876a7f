/*
 * Coparent calling settings errors; only ServerError, whose value is 0.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public enum GetCoparentCallingSettingsError
    {
        ServerError
    }
}
