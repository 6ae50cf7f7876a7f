/*
 * Describes a user's mobile phone, carrier, verification and calling preferences. Each flag is
 * nullable, so an unknown value stays distinct from false.
 */
namespace ALRITRA.Core.Models.Calling
{
  public class UserMobilePhoneInfo
  {
    public string? UserMobilePhone { get; set; }

    public bool? IsUserMobilePhoneVerified { get; set; }
    public bool? AllowCallsFromMatchedUser { get; set; }
    public bool? AllowsVideoCalls { get; set; }
    public string? UserMobilePhoneCarrierName { get; set; }
    public string? UserMobilePhoneCarrierType { get; set; }
  }
}
