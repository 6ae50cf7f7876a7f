namespace ALRITRA.Core.Models.UserAccount
{
	public class UserHeader
	{
        /// <summary>
        /// The ID of the subject
        /// </summary>
		public int      UserID          { get; set; }

        /// <summary>
        /// ID of the case assigned to the subject.
        /// </summary>
		public int CaseID { get; set; }

		/// <summary>
		/// Name and email of the subject, together with its IDs above.
		/// </summary>
		public string   FirstName       { get; set; }
		public string   LastName        { get; set; }
		public string   Email           { get; set; }
	}
}
