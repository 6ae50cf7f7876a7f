/*
 * Chooses an info library card template from whether the card is shared, whether the signed-in
 * user (AppSettings.UserID) owns it, and its new or updated flags. Unshared cards always use
 * PrivateCard.
 */
using ALRITRA.Core.Helpers;
using JaltaRix.Data;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class CardTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SharingCard { get; set; }
        public DataTemplate PrivateCard { get; set; }
        public DataTemplate SharedCard { get; set; }
        public DataTemplate SharedNewCard { get; set; }
        public DataTemplate SharedUpdatedCard { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var card = item as InfoLibraryCardViewModel;

                if (card.Shared)
                {
                    // The owner check comes before the new and updated flags, so the user's own
                    // shared card is always SharingCard. For other users' cards IsNew wins over
                    // IsUpdated, so a card that is both new and updated shows SharedNewCard.
                    if (card.UserID == AppSettings.UserID)
                    {
                        return SharingCard;
                    } 
                    return card.IsNew ? SharedNewCard : card.IsUpdated ? SharedUpdatedCard : SharedCard;
                }
                return PrivateCard;
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }
    }
}
