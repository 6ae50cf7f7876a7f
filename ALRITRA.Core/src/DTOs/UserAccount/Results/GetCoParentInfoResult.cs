/*
 * Returns co-parent name parts, full name and initials as separate settable strings. Unlike
 * GetFullUserInfoResponse, nothing here is computed.
 */
using ALRITRA.Core.Models.UserAccount;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class GetCoParentInfoResult : BaseApiRequestResult<GetCoParentInfoError>
    {
        public string CoParentFirstName { get; set; }
        public string CoParentLastName { get; set; }

        public string CoParentFullName { get; set; }

        public string CoParentInitials { get; set; }
    }
}
