using ALRITRA.Core.Models.TermsOfService;

namespace ALRITRA.Core.Models.Terms
{
    /// <summary>
    /// The terms a feature asks the user to accept; callers send the number as the tosType query
    /// value, so each value is the matching TermsOfServiceType number.
    /// </summary>
    public enum TosType
    {
        /// <summary>
        /// The calling terms, which cover call recording and the contacts upload.
        /// </summary>
        CallingRecordingAndContactsUpload = TermsOfServiceType.MobileAppCalling,
        MoneyDwolla = TermsOfServiceType.Dwolla
    }
}
