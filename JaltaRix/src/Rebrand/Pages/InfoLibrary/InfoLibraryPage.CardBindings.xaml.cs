/*
 * Binds three caller-chosen properties to a card view model's UserID, Title and Description, each
 * resolved against its target's binding context.
 */
using Xamarin.Forms;

using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml.Controls;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
        private static void ApplyCardBindings(
            BindableObject userIdTarget, BindableProperty userIdProperty,
            BindableObject titleTarget, BindableProperty titleProperty,
            BindableObject descriptionTarget, BindableProperty descriptionProperty)
        {
            // The paths come from nameof, so renaming a view model member keeps these bindings in
            // step at compile time.
            userIdTarget.SetBinding(userIdProperty, nameof(InfoLibraryCardViewModel.UserID));
            titleTarget.SetBinding(titleProperty, nameof(InfoLibraryCardViewModel.Title));
            descriptionTarget.SetBinding(descriptionProperty, nameof(InfoLibraryCardViewModel.Description));
        }
    }
}
