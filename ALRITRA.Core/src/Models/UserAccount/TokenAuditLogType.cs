/*
 * Kinds of entry in the token audit log: access and refresh tokens created on login, refresh,
 * account creation or change and biometric use, along with refresh token updates and revocations.
 * Values 1 to 15 are explicit.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public enum TokenAuditLogType
    {
        AccessTokenCreatedOnLogin = 1,
        AccessTokenCreatedOnRefresh = 2,
        RefreshTokenCreatedOnLogin = 3,
        RefreshTokenUpdated = 4,
        RefreshTokenRevoked = 5,
        AccessTokenCreatedOnAccountCreate = 6,
        RefreshTokenCreatedOnAccountCreate = 7,
        AccessTokenCreatedOnAccountChange = 8,
        RefreshTokenCreatedOnAccountChange = 9,
        RefreshTokenRevokedDueToReuseDetection = 10,
        AccessTokenCreatedOnRefreshUsingBiometric = 11,
        RefreshTokenUpdatedUsingBiometric = 12,
        AccessTokenCreatedOnBiometricLogin = 13,
        RefreshTokenCreatedOnBiometricLogin = 14,
        BiometricTokenCreated = 15,

        /// <summary>
        /// Web toggle token events start at 40, leaving 16 to 39 free.
        /// </summary>
        WebToggleTokenCreated = 40,
        AccessTokenCreatedOnWebToggleTokenUse = 41,
        RefreshTokenCreatedOnWebToggleTokenUse = 42,
        WebToggleTokenRevoked = 43
    }
}
