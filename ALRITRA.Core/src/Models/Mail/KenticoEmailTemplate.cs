/*
 * Holds an email template's name, subject, and HTML and plain-text bodies.
 */
namespace ALRITRA.Core.Models.Mail
{
    public class KenticoEmailTemplate
    {
        public string Name { get; set; }

        public string Subject { get; set; }

        public string Html { get; set; }

        public string PlainText { get; set; }
    }
}
