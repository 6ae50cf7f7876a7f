/*
 * Records one attempt by a user to enter a match code, with the time of the attempt as an offset.
 */
using System;

namespace ALRITRA.Core.Models.Signup
{
	public class MatchCodeAttempt
	{
		public int      	ItemID        { get; set; }
		public int      	UserID        { get; set; }
		public string   	MatchCode     { get; set; }
		public DateTimeOffset   AttemptedWhen { get; set; }
	}
}
