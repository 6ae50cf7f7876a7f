using System;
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

        public VaultItemTemplateSelector() : this(typeof(FileViewCell), typeof(FolderViewCell), typeof(ThumbFileViewCell))
        {
        }

        protected VaultItemTemplateSelector(Type fileCell, Type folderCell, Type thumbFileCell)
        {
            // Retain instances!
            _vaultFileTemplate = new DataTemplate(fileCell);
            _vaultFolderTemplate = new DataTemplate(folderCell);
            _vaultThumbFileTemplate = new DataTemplate(thumbFileCell);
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

    /// <summary>
    /// Picks the cell type for the vault picker list of Pages/Vault/VaultItemSelectPage, whose rows are
    /// ALRITRA.Core VaultItems too: the vault list's choice, with the picker's cells.
    /// </summary>
    public class UploadFromVaultItemTemplateSelector : VaultItemTemplateSelector
    {
        public UploadFromVaultItemTemplateSelector() : base(typeof(SelectFileViewCell), typeof(SelectFolderViewCell), typeof(SelectThumbFileViewCell))
        {
        }
    }
}
