/*
 * Empty result returned when a match code is confirmed.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public class ConfirmMatchCodeResult
    {
    }
}
