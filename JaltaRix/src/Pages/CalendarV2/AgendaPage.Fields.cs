/*
 * Holds private references to the agenda page's header, loading, empty-state, refresh and list
 * elements. They stay null until InitializeComponent has assigned them.
 */
using Xamarin.Forms;

namespace JaltaRix.Pages.CalendarV2
{
    /// <summary>
    /// The named elements that InitializeComponent (AgendaPage.Layout.xaml.cs) builds in code.
    /// </summary>
    public partial class AgendaPage
    {
        private Image NotificationButton;
        private Label AgendaMonthLabel;
        private ActivityIndicator LoadingIndicator;
        private Label EmptyMessageTitleLabel;
        private Label EmptyMessageDescriptionLabel;
        private StackLayout EmptyMessage;
        private StackLayout EmptyView;
        private Xamarin.Forms.RefreshView ViewRefresher;
        private Xamarin.Forms.CollectionView AgendaCollection;
    }
}
