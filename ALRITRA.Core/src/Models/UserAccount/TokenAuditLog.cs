/*
 * Audit log entries typed by TokenAuditLogType and stored in the TPTokenAuditLog table.
 */
using ALRITRA.Core.Models.Logging;

namespace ALRITRA.Core.Models.UserAccount
{
    public class TokenAuditLog : BaseAuditLogItem<TokenAuditLogType>
    {
        public const string TableName = "TPTokenAuditLog";
    }

}
