using Xamarin.Forms;

using JaltaRix.Pages.Vault.VaultItemTemplates;

namespace JaltaRix.Models.Vault
{
    /// <summary>
    /// Picks the cell type for the vault list of Pages/Vault/VaultNavigationPage, whose rows are
    /// ALRITRA.Core VaultItems; a folder takes priority over a thumbnail.
    /// </summary>
    public class VaultItemTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _vaultFileTemplate;
        readonly DataTemplate _vaultThumbFileTemplate;
        readonly DataTemplate _vaultFolderTemplate;

        public VaultItemTemplateSelector()
        {
            // Retain instances!
            _vaultFileTemplate = new DataTemplate(typeof(FileViewCell));
            _vaultFolderTemplate = new DataTemplate(typeof(FolderViewCell));
            _vaultThumbFileTemplate = new DataTemplate(typeof(ThumbFileViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var currentItem = (ALRITRA.Core.Models.Vault.VaultItem)item;
            if (currentItem.IsFolder)
            {
                return _vaultFolderTemplate;
            }
            else if (currentItem.HasThumbnail)
            {
                return _vaultThumbFileTemplate;
            }
            else
            {
                return _vaultFileTemplate;
            }
        }
    }
}
