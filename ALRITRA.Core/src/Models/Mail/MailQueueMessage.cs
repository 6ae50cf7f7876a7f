using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.Mail
{
    /// <summary>
    /// Queue payload for one outgoing e-mail, either rendered from a template or carrying a
    /// precomputed body.
    /// </summary>
    public class MailQueueMessage
    {
        /// <summary>
        /// Name of the email template to use
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// Alias of the postmark template to use for emails
        /// </summary>
        public string PostmarkTemplateAlias { get; set; }

        /// <summary>
        /// Array of template text to replace: index 0 is the macro to replace, index 1 is what to replace it with
        /// </summary>
        public string[,] Replacements { get; set; }

        /// <summary>
        /// Email address to send the message to
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// User, who the email is for
        /// </summary>
        public int? UserID { get; set; }

        /// <summary>
        /// Optional reply-to email address
        /// </summary>
        public string ReplyTo { get; set; }

        /// <summary>
        /// Computed email subject
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Computed email body
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Plaintext version of the body
        /// </summary>
        public string BodyPlainText { get; set; }

        /// <summary>
        /// Information about the attachment stored in blob storage
        /// </summary>
        public List<MailQueueMessageAttachmentInfo> AttachmentInfoList { get; set; }
    }

    /// <summary>
    /// Points at one stored file to attach; ContainerName and BlobName together locate it.
    /// </summary>
    public class MailQueueMessageAttachmentInfo
    {
        public string FileName { get; set; }

        public string BlobName { get; set; }

        public string ContainerName { get; set; }

        public string ContentType { get; set; }
    }
}
