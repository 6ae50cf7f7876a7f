/*
 * Pairs a display name with a tag; ToString returns only the display name, so any text rendering
 * of an item shows that name.
 */
namespace JaltaRix.Rebrand.Pages.Navigation
{
    public class Category
    {
        public string DisplayName { get; set; }

        public string Tag { get; set; }

        public Category(string displayName, string tag)
        {
            DisplayName = displayName;
            Tag = tag;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
