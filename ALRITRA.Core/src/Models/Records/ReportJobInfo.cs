/*
 * Describes one report generation job: who generates it, whom it is for, the case and report type,
 * the blob name, the certificate and transcript options, and an optional email and push follow-up.
 * Each constructor gives the job a new ShortGuid blob name and sets report type 1, which is
 * Standard in RecordConstants. ToJson serializes the whole object with Newtonsoft.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Records
{
	public class ReportJobInfo
	{
		public int JobID { get; set; }
		public int ReportType { get; set; }
		public int GenUserID { get; set; }
		private int _forUserID;
		/// <summary>
		/// ForUserID falls back to GenUserID while its backing field is 0. For example, GenUserID 7
		/// with ForUserID 0 reads back 7, and ToJson writes that 7.
		/// </summary>
		public int ForUserID { get { if (_forUserID == 0) return GenUserID; else return _forUserID; } set { _forUserID = value; } }
		public int CaseID { get; set; }
		public string BlobName { get; set; }

		public bool ShowAdminCert { get; set; }
		public bool AdminCertLegacy { get; set; }
		public bool IncludeTranscripts { get; set; }

		public int? TimeZoneUserID { get; set; }

		// auto email after gen 
		public string Email { get; set; }
		public string EmailTemplateName { get; set; }
		/// <summary>
		/// Replacements is a two-dimensional array, which Newtonsoft writes as an array of row
		/// arrays.
		/// </summary>
		public string[,] Replacements { get; set; }

		public bool PushNotifyUser { get; set; }
		public string PushNotifyUrl { get; set; }
		public int PageCount { get; set; }

		public bool IsSignedOption { get; set; }

		public string DocumentID { get; set; }

		public ReportJobInfo()
		{
			ShowAdminCert = false;
			IncludeTranscripts = false;
			BlobName = ALRITRA.Core.Services.ShortGuid.NewGuid().Value;
			ReportType = 1;
		}

		public ReportJobInfo(int nGenUserID, int nForUserID, int nCaseID, bool bShowAdminCert = false, bool bIncludeTranscripts = false, bool bAdminCertLegacy = false)
		{
			GenUserID = nGenUserID;
			ForUserID = nForUserID;
			CaseID = nCaseID;
			ShowAdminCert = bShowAdminCert;
			AdminCertLegacy = bAdminCertLegacy;
			IncludeTranscripts = bIncludeTranscripts;
			BlobName = ALRITRA.Core.Services.ShortGuid.NewGuid().Value;
			ReportType = 1;
		}

		/// <summary>
		/// Runs the constructor above first, then sets TimeZoneUserID, which the other constructors
		/// leave null.
		/// </summary>
		public ReportJobInfo(int nGenUserID, int nForUserID, int nTimeZoneUserID, int nCaseID, bool bShowAdminCert = false, bool bIncludeTranscripts = false, bool bAdminCertLegacy = false) : this(nGenUserID, nForUserID, nCaseID, bShowAdminCert, bIncludeTranscripts, bAdminCertLegacy)
		{
			TimeZoneUserID = nTimeZoneUserID;
		}

		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
