/*
 * Pairs a display name with a tag and uses only the display name when converted to text.
 */
namespace JaltaRix.Pages.Support
{
    public class Category
    {
        public Category(string displayName, string tag)
        {
            this.DisplayName = displayName;
            this.Tag = tag;
        }

        public string DisplayName { get; set; }
        public string Tag { get; set; }

        /// <summary>
        /// Returns DisplayName as it stands, so a null name gives null rather than an empty string.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }
    }
}
