/*
 * Returns the transcript as a list of Segment objects in Value.
 */
using System.Collections.Generic;
using ALRITRA.Core.ThirdParty.Rev;

namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetVideoTranscriptResult : ApiRequestResult<List<Segment>, GetVideoTranscriptError>
    {
    }
}
