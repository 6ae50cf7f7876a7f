/*
 * Holds a Twilio Proxy interaction callback. It has inbound and outbound participant and resource
 * SIDs, statuses and types, plus the interaction's account, service, session, type, data and
 * timestamps. Every callback field is a raw string.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Calling
{
  public class TwilioProxyCallback
  {
    public int ItemID { get; set; }
    public string? InboundParticipantSid { get; set; }
    public string? InboundResourceSid { get; set; }
    public string? InboundResourceStatus { get; set; }
    public string? InboundResourceType { get; set; }
    public string? InteractionAccountSid { get; set; }
    public string? InteractionData { get; set; }
    public string? InteractionDateCreated { get; set; }
    public string? InteractionDateUpdated { get; set; }
    public string? InteractionServiceSid { get; set; }
    public string? InteractionSessionSid { get; set; }
    public string? InteractionSid { get; set; }
    public string? InteractionType { get; set; }
    public string? OutboundParticipantSid { get; set; }
    public string? OutboundResourceSid { get; set; }
    public string? OutboundResourceStatus { get; set; }
    public string? OutboundResourceType { get; set; }
  }
}
