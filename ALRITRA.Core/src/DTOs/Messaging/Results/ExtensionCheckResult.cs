/*
 * Reports through one Allowed flag whether an extension check passed.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class ExtensionCheckResult
    {
        public bool Allowed { get; set; }
    }
}
