/*
 * Holds interaction fields for a proxy intercept callback. It covers the inbound side only, with
 * no outbound participant or resource fields and no account SID.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Calling
{
  public class TwilioProxyInterceptCallback
  {
    public int ItemID { get; set; }

    /// <summary>
    /// The creation and update times stay as raw strings; TwilioDateTime.Parse can turn them into
    /// DateTime values.
    /// </summary>
    public string? InteractionDateCreated { get; set; }
    public string? InteractionDateUpdated { get; set; }
    public string? InteractionData { get; set; }
    public string? InteractionServiceSid { get; set; }
    public string? InteractionType { get; set; }
    
    public string? InboundParticipantSid { get; set; }
    public string? InboundResourceStatus { get; set; }
    public string? InboundResourceType { get; set; }
    public string? InboundResourceSid { get; set; }
    
    public string? InteractionSessionSid { get; set; }
    public string? InteractionSid { get; set; }
  }
}
