/*
 * Pairs a coparent invitation kind with its display text, so anything that renders objects through
 * ToString shows the label.
 */
namespace JaltaRix.Rebrand.Pages.Login
{
    public class CoparentInvitationType
    {
        public string DisplayName
        {
            get; set;
        }

        public CoparentInvitationTypeEnum InvitationType
        {
            get; set;
        }

        public CoparentInvitationType(string displayName, CoparentInvitationTypeEnum invitationType)
        {
            DisplayName = displayName;
            InvitationType = invitationType;
        }

        /// <summary>
        /// Leaves DisplayName null and InvitationType at the enum's default until set.
        /// </summary>
        public CoparentInvitationType()
        {
        }

        public override string ToString()
        {
            // Returns null when DisplayName was never assigned.
            return DisplayName;
        }
    }
}
