namespace ALRITRA.Core.Models.TermsOfService
{
    /// <summary>
    /// These are plain int constants starting at 1; zero matches no terms type.
    /// </summary>
    public static class TermsOfServiceType
    {
        public const int MobileAppGeneral = 1;
        public const int MobileAppCalling = 2;
        public const int Dwolla = 3;

        /// <summary>
        /// The calling consent page's name for the calling terms.
        /// </summary>
        public const int TPCALLING = MobileAppCalling;
    }
}
