/*
 * Generic audit log entry whose Type is supplied by the caller's type parameter, with Required
 * validation attributes on time, user and data.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.Models.Logging
{
    public class BaseAuditLogItem<T>
    {
        /// <summary>
        /// Defaults to the UTC time the object is created, so callers need not set it.
        /// </summary>
        [Required]
        public DateTimeOffset LoggedWhen { get; set; } = DateTimeOffset.UtcNow;

        public T Type { get; set; }

        [Required]
        public int UserID { get; set; }

        [Required]
        public string Data { get; set; }

        public string IPAddress { get; set; }

        public string Agent { get; set; }

        public string ApplicationId { get; set; }
    }
}
