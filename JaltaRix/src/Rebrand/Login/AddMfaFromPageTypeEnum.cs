/*
 * Four page types numbered by order: CreateAccount = 0 to Payments = 3.
 */
namespace JaltaRix.Rebrand.Login
{
    public enum AddMfaFromPageTypeEnum
    {
        CreateAccount,
        MatchPage,
        AccountSettings,
        Payments
    }

}
