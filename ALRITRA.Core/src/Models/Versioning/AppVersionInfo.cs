using Newtonsoft.Json;
using SqlKata;
using System;

namespace ALRITRA.Core.Models.Versioning
{
    /// <summary>
    /// One row per app build per operating system, used to decide whether a client build may still
    /// be used.
    /// </summary>
    public class AppVersionInfo
    {
        public const string TableName = "TPAppVersion";

        /// <summary>
        /// Ignored by SqlKata on writes so the database generates it.
        /// </summary>
        [Ignore]
        public int ItemID { get; set; }

        /// <summary>
        /// Operating system, e.g. iOS
        /// </summary>
        public string OperatingSystem { get; set; }

        /// <summary>
        /// Display version, e.g. v1.5.5
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Build number, e.g. 400
        /// </summary>
        public string BuildCode { get; set; }
        
        /// <summary>
        /// The api version 
        /// - The minor version is ignored for compatibility, and right now
        /// we are only rolling the API version out for /Media/Videos
        /// </summary>
        public int ApiVersion { get; set; }

        /// <summary>
        /// True if valid, false if expired (i.e. invalid if false)
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// When this version will expire and no longer be able to be used
        /// </summary>
        public DateTime? ExpiresWhen { get; set; }

        /// <summary>
        /// For tracking when the expired/not expired states changes, and who did it
        /// </summary>
        public DateTime? ValidChangedWhen { get; set; }

        /// <summary>
        /// Who changed the expired/not expired state
        /// </summary>
        public string ValidChangedBy { get; set; }

        /// <summary>
        /// Parameterless constructor for materialising rows.
        /// </summary>
        public AppVersionInfo()
        {

        }
    }
}
