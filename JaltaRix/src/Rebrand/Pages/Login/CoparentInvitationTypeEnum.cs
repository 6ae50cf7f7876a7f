/*
 * Three choices: SendEmail = 0, SendText = 1 and CopyMatchId = 2.
 */
namespace JaltaRix.Rebrand.Pages.Login
{
    public enum CoparentInvitationTypeEnum
    {
        SendEmail,
        SendText,
        CopyMatchId
    }

}
