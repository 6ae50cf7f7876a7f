/*
 * Defines a first and last name pair and a string constant naming the name-change audit type.
 */
namespace ALRITRA.Core.Models.Logging
{
    /// <summary>
    /// As a struct, NameChangeDto is copied on assignment, and its default value has both names
    /// null.
    /// </summary>
    public struct NameChangeDto
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }
    }

    public class UserIdentityAuditType
    {
        public UserIdentityAuditType() { }

        // ReSharper disable once InconsistentNaming
        public static readonly string NameChange = "NameChange";
    }
}
