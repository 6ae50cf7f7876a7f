/*
 * Holds the display fields of a calendar color category and maps a lowercase color key to a
 * readable label. The static NameFromColor helper needs no instance, and any key it does not match
 * falls back to the Cerulean label.
 */
namespace JaltaRix.Rebrand.Pages.Calendar
{
    public class ColorCategory
    {
        public string DisplayName { get; set; }

        public string Name { get; set; }

        public bool Selected { get; set; }

        public Xamarin.Forms.Color HexColor { get; set; }
        /// <summary>
        /// Matching is exact and case-sensitive, so "Rose" or "Cerulean" with capitals returns the
        /// fallback rather than its own label.
        /// </summary>
        public static string NameFromColor(string color)
        {
            switch (color)
            {
                case "cerulean":
                    return "Cerulean";

                case "honey":
                    return "Honey";

                case "grassgreen":
                // Two keys share one label, so the mapping cannot be reversed to recover the key.
                case "indiagreen":
                    return "Grass Green";

                case "oceanblue":
                    return "Ocean Blue";

                case "rose":
                    return "Rose";

                case "slategray":
                    return "Slate Gray";

                case "tangerine":
                    return "Tangerine";

                case "violet":
                    return "Violet";
            }
            // Reached for null, empty or unknown keys, because a null switch value matches no
            // case.
            return "Cerulean";
        }
    }
}
