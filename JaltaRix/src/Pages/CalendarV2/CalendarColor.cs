/*
 * Holds one selectable calendar colour entry and maps lowercase colour keys to display names,
 * returning Cerulean when a key is not recognised.
 */
using Xamarin.Forms;

namespace JaltaRix.Pages.CalendarV2
{
    public class CalendarColor
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public bool Selected { get; set; }
        public Color HexColor { get; set; }
        public static string NameFromColor(string color)
        {
            switch (color)
            {
                case "cerulean":
                    return "Cerulean";
                case "honey":
                    return "Honey";
                case "grassgreen":
                // Both green keys fall through to one label, so two different keys give the same
                // display name.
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
                // Any key not matched exactly, including null or different casing such as "Rose",
                // returns Cerulean instead of failing.
                default:
                    return "Cerulean";
            }
        }
    }
}
