/*
 * Holds a descriptor suffix and a description for one payment. The constructor sets both together,
 * both stay settable afterwards, and neither is checked for null.
 */
namespace ALRITRA.Core.Models.Payments
{
    public class SingleAdhocPaymentMetadata
    {
        public SingleAdhocPaymentMetadata(string descriptorSuffix, string description)
        {
            DescriptorSuffix = descriptorSuffix;
            Description = description;
        }
        public string DescriptorSuffix { get; set; }
        public string Description { get; set; }
    }
}
