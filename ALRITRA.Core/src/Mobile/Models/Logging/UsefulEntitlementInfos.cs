using System.Collections.Generic;

namespace ALRITRA.Core.Mobile.Models.Logging
{
    /// <summary>
    /// Entitlements by identifier; an active entitlement is listed in both Active and All.
    /// </summary>
    public class UsefulEntitlementInfos
    {
        public Dictionary<string, UsefulEntitlementInfo> Active { get; set; }
        public Dictionary<string, UsefulEntitlementInfo> All { get; set; }
    }
}
