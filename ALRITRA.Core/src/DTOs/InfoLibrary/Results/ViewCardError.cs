/*
 * Card view errors; ServerError, value 0, is the only code.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum ViewCardError
    {
        ServerError
    }
}
