/*
 * Picks the vault list cell for an item: folders first, then files with thumbnails, otherwise the
 * plain file cell. The three templates are built once and shared by all items.
 */
using JaltaRix.Rebrand.Xaml.Templates.Features.Vault;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class VaultTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _vaultFileTemplate;
        private readonly DataTemplate _vaultThumbFileTemplate;
        private readonly DataTemplate _vaultFolderTemplate;

        public VaultTemplateSelector()
        {
            _vaultFileTemplate = new DataTemplate(typeof(FileViewCell));
            _vaultFolderTemplate = new DataTemplate(typeof(FolderViewCell));
            _vaultThumbFileTemplate = new DataTemplate(typeof(ThumbFileViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // This is a direct cast, so an item of another type throws here rather than becoming
            // null.
            var vaultItem = (VaultItem)item;
            if (vaultItem.IsFolder)
                return _vaultFolderTemplate;
            if (vaultItem.HasThumbnail)
                return _vaultThumbFileTemplate;

            return _vaultFileTemplate;
        }
    }
}
