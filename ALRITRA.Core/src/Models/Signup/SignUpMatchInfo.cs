/*
 * Stores a user's signup details for matching with a co-parent, plus a JSON history of earlier
 * snapshots of itself in Versions. GetVersions parses that history, SetVersions replaces it, and
 * SetVersion appends the current object to it. Versions is marked JsonIgnore, so each snapshot is
 * serialized without its own history.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.Signup
{
    public class SignupMatchInfo
    {
        public int UserID { get; set; }

        public string Email { get; set; }

        public string CoParentEmail { get; set; }
        public string CoParentFirstName { get; set; }
        [Obsolete]
        public string CoParentMiddleName { get; set; }
        public string CoParentLastName { get; set; }
        [Obsolete]
        public string CoParentFullName { get; set; }

        public string OldestChildFirstName { get; set; }
        public DateTime? OldestChildBirthDate { get; set; }

        public string MatchCode { get; set; }
        public bool IsMatched { get; set; }

        public DateTimeOffset CreatedWhen { get; set; }
        public DateTimeOffset UpdatedWhen { get; set; }

        /*For adding a record in the TPSignupMatchInfo table to keep track of past collected and entered data*/
        [JsonIgnore]
        public string Versions { get; set; }

        public List<SignupMatchInfo> GetVersions()
        {
            // A null or empty history returns an empty list, not null.
            if (string.IsNullOrEmpty(Versions))
                return new List<SignupMatchInfo>();
            else
                return JsonConvert.DeserializeObject<List<SignupMatchInfo>>(Versions);
        }


        /// <summary>
        /// Overwrites any existing history with the given list.
        /// </summary>
        public void SetVersions(List<SignupMatchInfo> versions)
        {
            Versions = JsonConvert.SerializeObject(versions);
        }

        /// <summary>
        /// Appends this object as it stands now. Because Versions is ignored during serialization,
        /// each stored snapshot omits the nested history and the JSON grows by one flat entry per
        /// call. For example, with Versions empty, one call stores a one-element array.
        /// </summary>
        public void SetVersion()
        {
            if (string.IsNullOrEmpty(Versions))
            {
                List<SignupMatchInfo> versions = new List<SignupMatchInfo>();
                versions.Add(this);
                Versions = JsonConvert.SerializeObject(versions);
            }
            else
            {
                List<SignupMatchInfo> versions = JsonConvert.DeserializeObject<List<SignupMatchInfo>>(Versions);
                versions.Add(this);
                Versions = JsonConvert.SerializeObject(versions);
            }
        }
    }
}
