/*
 * Tracks one transcription job for a recording SID: the external job ID, status, creation and
 * completion times, metadata, failure details and duration.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Calling
{
  /// <summary>
  /// https://www.rev.com/api/overview#link-jump-youraccountinformation
  /// </summary>
  public class RevJob
  {
    public int ItemID { get; set; }
    public string? RecordingSID { get; set; }
    public string? RevJobID { get; set; }
    public string? Status { get; set; }
    public DateTime CreatedOn { get; set; }
    /// <summary>
    /// CompletedOn and DurationSeconds are nullable, so they stay unset until known.
    /// </summary>
    public DateTime? CompletedOn { get; set; }
    public string? Metadata { get; set; }
    public string? Failure { get; set; }
    public string? FailureDetail { get; set; }
    public double? DurationSeconds { get; set; }
  }
}
