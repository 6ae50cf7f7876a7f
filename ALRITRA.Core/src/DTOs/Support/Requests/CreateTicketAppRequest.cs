/*
 * Extends the support ticket request with the app version, OS version and device details.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Support.Requests
{
    public class CreateTicketAppRequest : CreateTicketRequest
    {
        public string AppVersion { get; set; }
        public string OSVersion { get; set; }
        public string DeviceInfo { get; set; }
    }
}
