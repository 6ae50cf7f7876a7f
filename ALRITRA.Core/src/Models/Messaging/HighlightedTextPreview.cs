/*
 * Splits preview text into a prefix, a highlighted part and a suffix, and reports their combined
 * length.
 */
namespace ALRITRA.Core.Models.Messaging
{
    public class HighlightedTextPreview
    {
        public HighlightedTextPreview() { }

        public string Prefix { get; set; }
        public string HighlightedText { get; set; }
        public string Suffix { get; set; }

        /// <summary>
        /// Adds the three part lengths, counting null or empty parts as 0; e.g. Prefix "ab", null
        /// HighlightedText and Suffix "cde" give 5.
        /// </summary>
        public int Length => (string.IsNullOrEmpty(Prefix) ? 0 : Prefix.Length)
                            + (string.IsNullOrEmpty(HighlightedText) ? 0 : HighlightedText.Length)
                            + (string.IsNullOrEmpty(Suffix) ? 0 : Suffix.Length);
    }
}
