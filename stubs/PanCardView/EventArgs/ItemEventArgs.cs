// Stands in for the CardsView package (PanCardView), which no registry here serves.
// The arguments the app's carousel handlers read: the card's Index, and a swipe's Direction.
using PanCardView.Enums;

namespace PanCardView.Enums
{
    public enum ItemSwipeDirection
    {
        Left,
        Right
    }
}

namespace PanCardView.EventArgs
{
    public class ItemAppearingEventArgs : System.EventArgs
    {
        public ItemAppearingEventArgs(int index) => Index = index;

        public int Index { get; }
    }

    public class ItemAppearedEventArgs : System.EventArgs
    {
        public ItemAppearedEventArgs(int index) => Index = index;

        public int Index { get; }
    }

    public class ItemDisappearingEventArgs : System.EventArgs
    {
        public ItemDisappearingEventArgs(int index) => Index = index;

        public int Index { get; }
    }

    public class ItemSwipedEventArgs : System.EventArgs
    {
        public ItemSwipedEventArgs(ItemSwipeDirection direction, int index)
        {
            Direction = direction;
            Index = index;
        }

        public ItemSwipeDirection Direction { get; }

        public int Index { get; }
    }
}
