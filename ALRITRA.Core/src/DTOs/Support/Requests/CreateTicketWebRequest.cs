/*
 * Adds browser navigator and screen details to the base ticket request.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Support.Requests
{
	public class CreateTicketWebRequest : CreateTicketRequest
	{
		public string Navigator { get; set; }
		public string Screen { get; set; }
	}
}
