using Xamarin.Forms;

using JaltaRix.Views.Vault;
using JaltaRix.Pages.Vault.VaultItemTemplates;

namespace JaltaRix
{
    /// <summary>
    /// Picks the cell type for the vault picker list; a folder takes priority over a thumbnail.
    /// </summary>
    public class UploadFromVaultItemTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _vaultFileTemplate;
        readonly DataTemplate _vaultThumbFileTemplate;
        readonly DataTemplate _vaultFolderTemplate;

        public UploadFromVaultItemTemplateSelector()
        {
            // Retain instances!
            _vaultFileTemplate = new DataTemplate(typeof(SelectFileViewCell));
            _vaultFolderTemplate = new DataTemplate(typeof(SelectFolderViewCell));
            _vaultThumbFileTemplate = new DataTemplate(typeof(SelectThumbFileViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item is assumed to be a TPVaultItem; any other type throws on the cast.
            var currentItem = ((PrideTor.TPVaultItem)item);
            if (currentItem.IsFolder)
            {
                return _vaultFolderTemplate as DataTemplate;
            }
            else if (currentItem.HasThumbnail)
            {
                return _vaultThumbFileTemplate as DataTemplate;
            }
            else
            {
                return _vaultFileTemplate as DataTemplate;
            }
        }
    }

    /// <summary>
    /// Picks the cell type for the main vault list, with the same priority as the picker list.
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
            var currentItem = ((PrideTor.TPVaultItem)item);
            if (currentItem.IsFolder)
            {
                return _vaultFolderTemplate as DataTemplate;
            }
            else if (currentItem.HasThumbnail)
            {
                return _vaultThumbFileTemplate as DataTemplate;
            }
            else
            {
                return _vaultFileTemplate as DataTemplate;
            }
        }
    }
}
