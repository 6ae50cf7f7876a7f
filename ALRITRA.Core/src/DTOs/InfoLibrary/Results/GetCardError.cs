/*
 * Single card fetch errors; only ServerError is declared, at 0.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum GetCardError
    {
        ServerError
    }
}
