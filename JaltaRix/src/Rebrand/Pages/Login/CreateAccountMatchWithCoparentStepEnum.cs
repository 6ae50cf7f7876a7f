/*
 * Two steps numbered by order: MatchId = 0, then MatchEmail = 1.
 */
namespace JaltaRix.Rebrand.Pages.Login
{
    public enum CreateAccountMatchWithCoparentStepEnum
    {
        MatchId,
        MatchEmail,
    }
}
