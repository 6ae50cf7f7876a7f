/*
 * Holds a user's name, a co-parent's name, and the oldest child's first name and birth date as one
 * record.
 */
using System;

namespace ALRITRA.Core.Models.Signup
{
	public class InfoMatchItem
	{
		public int      UserID                { get; set; }

		public string   FirstName 		      { get; set; }
		public string   LastName 		      { get; set; }

		public string   CoParentFirstName     { get; set; }
		public string   CoParentLastName      { get; set; }

		public string   OldestChildFirstName  { get; set; }
		public DateTime OldestChildBirthDate  { get; set; }
	}

}
