/*
 * Carries the pricing figures and the user's email used when pricing records.
 */
namespace ALRITRA.Core.DTOs.Records
{
    public class RecordsInfo
    {
        /// <summary>
        /// The discount and tax are decimal while the costs are double, so arithmetic that combines
        /// them needs an explicit cast.
        /// </summary>
        public double SignedOptionCost { get; set; }
        public decimal PremiumMembershipDiscount { get; set; }
        public double Pdf24HourAccessCost { get; set; }
        public double PricePerPage { get; set; }
        public double PrintedRecordBaseCostFree { get; set; }
        public double PrintedRecordBaseCostStandard { get; set; }
        public double PrintedRecordBaseCostPremium { get; set; }
        public string EmailOfUser { get; set; }
        public decimal SalesTaxFL { get; set; }
    }
}
