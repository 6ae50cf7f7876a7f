using System;
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Calling
{
  /// <summary>
  /// Stores a Twilio Proxy session and the app's own data for it. The users, case and message
  /// thread that started the call sit beside the Twilio fields. DateCreated and DateUpdated cannot
  /// be null, but the start, end, last-interaction and expiry dates can, because they stay empty
  /// until that event happens. The two leg call SIDs link this session to the status callbacks of
  /// each leg, which come keyed by CallSid. Each leg keeps its own cost. The costs and
  /// DateCostUpdated stay null until a cost update has run, so a null cost means "not yet known",
  /// not zero. When summing both legs, handle nulls on purpose, because adding decimal? values
  /// gives null if either leg is null. Status, CloseReason and Mode are kept as the raw strings
  /// Twilio sends, so comparisons must match Twilio's spelling exactly.
  /// </summary>
  public class TwilioProxySession
  {
    /// <summary>
    /// Unique auto increment Id for this particular entry.
    /// </summary>
    public int ItemID { get; set; }
    /// <summary>
    /// Unique Relativity user Id for the person that created this session.
    /// </summary>
    public int UserID { get; set; }
    /// <summary>
    /// Relativity user for the person that is receiving the call.
    /// </summary>
    public int ToUserID { get; set; }
    /// <summary>
    /// The Case in which this session was created from.
    /// </summary>
    public int CaseID { get; set; }
    /// <summary>
    /// Uniqie SID coming from Twilio for the individual session.
    /// </summary>
    public string? Sid { get; set; }
    /// <summary>
    /// The SID of the Service that the resource is associated with.
    /// </summary>
    public string? ServiceSid { get; set; }
    ///<summary>
    /// The date and time in GMT when the Session was started specified in <a title="ISO 8601" href="http://www.ietf.org/rfc/rfc3339.txt"> ISO 8601 format</a >. 
    /// </summary>
    public DateTime? DateStarted { get; set; }
    ///<summary>
    /// The date and time in GMT when the Session ended specified in <a title="ISO 8601" href="http://www.ietf.org/rfc/rfc3339.txt"> ISO 8601 format</a>. We return null until the Session ended.
    ///</summary>
    public DateTime? DateEnded { get; set; }
    ///<summary>
    ///The date and time in GMT when the last Interaction happened in this session specified in <a title="ISO 8601" href="http://www.ietf.org/rfc/rfc3339.txt"> ISO 8601 format</a>. We will update this field everytime a new Interaction is recorded. This value will default to the Session's date_started if an Interaction has not yet happened.
    ///</summary>
    public DateTime? DateLastInteraction { get; set; }
    /// <summary>
    /// The time in GMT, specified in <a title="ISO 8601" href="http://www.ietf.org/rfc/rfc3339.txt"> ISO 8601 format</a>, when the Session is set to expire. If the expiry time is reached, the status of the Session will be set to closed and any Proxy phone numbers still assigned to Participants will be freed for future use. This value is calculated based on the UniqueSessionID option below, and cannot be set directly.
    /// </summary>
    public DateTime? DateExpiry { get; set; }
    /// <summary>
    /// An application-defined string that uniquely identifies the Session resource. It can be used to address the resource in place of the resource's sid in each of the API's endpoints. This value is unique per Service. If not provided at creation, Proxy will generate a random 34-character string.
    /// </summary>
    public string? UniqueName { get; set; }
    /// <summary>
    /// The status of the Session resource.
    /// open - Accepting Participant assignments. Accepts client-side and API interactions between Participants and may assign phone numbers.
    /// in-progress - Actively accepting Participant assignments and processing client-side and API interactions. The session is insync and allows us to apply programmatic decisioning to calls, sms, chat and video.
    /// closed - Not accepting Participant assignments or interactions. Permanent state.'
    /// </summary>
    public string? Status { get; set; }
    /// <summary>
    /// The reason Session ended. Can be: 'unknown', 'manual', 'timeout', 'no-interaction', or 'participant-rule'.
    /// </summary>
    public string? CloseReason { get; set; }
    /// <summary>
    /// An integer representing, in seconds, when the Session will expire. The default value is 86400 seconds (24 hours).
    /// </summary>
    public int? Ttl { get; set; }
    /// <summary>
    /// Return or set the mode of the Session. Proxy supports two modes -- voice-only (NIO for voice calls) and message-only
    /// </summary>
    public string? Mode { get; set; }
    ///<summary>
    /// The date and time in GMT when the resource was created specified in <a title="ISO 8601" href="http://www.ietf.org/rfc/rfc3339.txt"> ISO 8601 format</a>. 
    ///</summary>
    public DateTime DateCreated { get; set; }
    ///<summary>
    /// The date and time in GMT when the resource was last updated specified in <a title="ISO 8601" href="http://www.ietf.org/rfc/rfc3339.txt"> ISO 8601 format</a>. 
    ///</summary>
    public DateTime DateUpdated { get; set; }
    ///<summary>
    /// The message thread that the session is associated with.
    ///</summary>
    public int? ThreadID { get; set; }
    ///<summary>
    /// Unique SID for the first leg of the call from the initiating user to the proxy number.
    ///</summary>
    public string? FirstLegCallSid { get; set; }
    ///<summary>
    /// Unique SID for the second leg of the call from the matched user to the proxy number.
    ///</summary>
    public string? SecondLegCallSid { get; set; }
    ///<summary>
    /// Total cost in USD for the first leg of the call.
    ///</summary>
    public decimal? FirstLegCost { get; set; }
    ///<summary>
    /// Total cost in USD for the second leg of the call.
    ///</summary>
    public decimal? SecondLegCost { get; set; }
    ///<summary>
    /// Date/time of the last call cost update in USD.
    ///</summary>
    public DateTime? DateCostUpdated { get; set; }
  }
}
