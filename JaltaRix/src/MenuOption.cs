using System;

namespace JaltaRix
{
    /// <summary>
    /// One row of the sidebar menu: its text and icon glyph (or image), the badge count shown
    /// beside it, and the page type it opens (none for Sign Out).
    /// </summary>
    public class MenuOption
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public string CustomIcon { get; set; }
        public int BadgeCount { get; set; }
        public Type PageType { get; set; }
    }
}
