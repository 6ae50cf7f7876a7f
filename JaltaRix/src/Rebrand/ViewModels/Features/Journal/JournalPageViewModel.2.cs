namespace JaltaRix.Rebrand.ViewModels.Features.Journal
{
    using JaltaRix.Rebrand.Helpers.Extensions;
    using JaltaRix.Rebrand.Pages.Journal;
    using JaltaRix.Rebrand.Xaml.Controls;
    using JaltaRix.ViewModels.Shared;

    using Xamarin.Forms;

    /// <summary>
    /// Displays a list of Journals entries between two parents
    /// </summary>
    public class JournalPageViewModel : ListPageViewModel<JournalCollectionViewModel, JournalPage>
    {

    }
}
