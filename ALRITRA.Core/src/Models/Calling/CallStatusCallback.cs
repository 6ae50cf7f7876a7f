using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Calling
{
  /*
   * Callback object conforms to https://www.twilio.com/docs/voice/api/call-resource#statuscallbackevent-values
   */

  public class CallStatusCallback
  {
    /// <summary>The SID of the Account that created the resource.</summary>
    public string? AccountSid { get; set; }
    /// <summary>The unique identifier for a Proxy Session.</summary>
    public string? SessionSid { get; set; }
    /// <summary>The API version used by Twilio to process inbound calls.</summary>
    public string? ApiVersion { get; set; }
    /// <summary>The unique id of the Call for this event.</summary>
    public string? CallSid { get; set; }
    /// <summary>A string describing the direction of the call.</summary>
    public string? Direction { get; set; }
    /// <summary>The duration in seconds since the call was <b>answered</b> and was in-progress.</summary>
    public string? Duration { get; set; }
    /// <summary>Timestamp for this event.</summary>
    public string? Timestamp { get; set; }
    /// <summary>A string representing the call state for this event.</summary>
    public string? CallStatus { get; set; }
    /// <summary>The duration in seconds since the call was <b>placed</b>. This value includes time the call spent waiting in queues or ringing.</summary>
    public string? CallDuration { get; set; }
    /// <summary>This parameter indicates whether the callback was created via a Proxy Session resource. Possible values include: proxy or empty string."</summary>
    public string? CallbackSource { get; set; }
    /// <summary>The sequence number identifies the order of events for a Call. The first StatusCallback request receives 0 and the number increases by 1 for each new event.</summary>
    public int SequenceNumber { get; set; }
    /// <summary>SIP response code for SIP calls.</summary>
    public int? SipResponseCode { get; set; }
    /// <summary>The destination phone number for this event. For outgoing calls this would be the user you called.</summary>
    public string? To { get; set; }
    /// <summary>Destination ZIP code.</summary>
    public string? ToZip { get; set; }
    /// <summary>Destination phone number's city.</summary>
    public string? ToCity { get; set; }
    /// <summary>Destination phone number's state.</summary>
    public string? ToState { get; set; }
    /// <summary>Destination country.</summary>
    public string? ToCountry { get; set; }
    /// <summary>The destination phone number for this event. This field is not typically sent by twilio so we are using this field for the parsed phone number in To</summary>
    public string? Called { get; set; }
    /// <summary>destination ZIP code.</summary>
    public string? CalledZip { get; set; }
    /// <summary>city of the destination number.</summary>
    public string? CalledCity { get; set; }
    /// <summary>state of the destination number.</summary>
    public string? CalledState { get; set; }
    /// <summary>destination Country.</summary>
    public string? CalledCountry { get; set; }
    /// <summary>when calling a non-SIP endpoint via SIP, this will carry the originating noun. This field is not typically sent by twilio so we are using this field for the parsed phone number in From </summary>
    public string? Caller { get; set; }
    /// <summary>Originating ZIP code.</summary>
    public string? CallerZip { get; set; }
    /// <summary>Originating phone number's city.</summary>
    public string? CallerCity { get; set; }
    /// <summary>Originating phone number's state.</summary>
    public string? CallerState { get; set; }
    /// <summary>Originating country.</summary>
    public string? CallerCountry { get; set; }
    /// <summary>The originating phone number for this event.</summary>
    public string? From { get; set; }
    /// <summary>Originating ZIP code.</summary>
    public string? FromZip { get; set; }
    /// <summary>Originating phone number's city.</summary>
    public string? FromCity { get; set; }
    /// <summary>Originating phone number's state.</summary>
    public string? FromState { get; set; }
    /// <summary>Originating country.</summary>
    public string? FromCountry { get; set; }
  }
}
