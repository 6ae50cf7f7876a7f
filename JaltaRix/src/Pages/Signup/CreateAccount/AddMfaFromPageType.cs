/*
 * Records which page started adding MFA; CreateAccount is zero and therefore the default.
 */
namespace JaltaRix.Pages.Signup.CreateAccount;

public enum AddMfaFromPageType
{
    CreateAccount = 0,
    MatchPage,
    AccountSettings,
    Payments
}
