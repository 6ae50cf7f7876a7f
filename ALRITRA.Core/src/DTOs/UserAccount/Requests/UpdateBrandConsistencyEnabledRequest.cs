/*
 * Carries the new Enabled value; an omitted value reads as false.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Requests
{
    public class UpdateBrandConsistencyEnabledRequest
    {
        public bool Enabled { get; set; }
    }
}
