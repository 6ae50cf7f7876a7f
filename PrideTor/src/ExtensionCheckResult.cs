/*
 * Holds the single Allowed flag returned by an extension check.
 */
namespace PrideTor
{
    public class ExtensionCheckResult
    {
        public bool Allowed { get; set; }
    }
}
