/*
 * Adds signup event properties and a signup step to the base result typed by
 * TrackEventResultForNswagError.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Results
{
    using ALRITRA.Core.Models.EventTracking.Signup;

    public class TrackEventResultForNswag : BaseApiRequestResult<TrackEventResultForNswagError>
    {
        public SignupEventProperties SignupEventProperties { get; set; }

        public SignupEventStep SignupEventStep { get; set; }
    }
}
