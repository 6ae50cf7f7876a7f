/*
 * Chooses the vault list cell: folders use the folder cell, and files use the thumbnail cell when
 * HasThumbnail is set or the plain file cell otherwise. The three cells are wrapped in
 * DataTemplates once in the constructor.
 */
using ALRITRA.Core.Models.Vault;
using JaltaRix.Rebrand.Xaml.Templates.Features.Vault;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class VaultAttachmentTemplateSelector : DataTemplateSelector
    {

        readonly DataTemplate _vaultAttachmentFileTemplate;
        readonly DataTemplate _vaultAttachmentThumbFileTemplate;
        readonly DataTemplate _vaultAttachmentFolderTemplate;
        
        public VaultAttachmentTemplateSelector()
        {
            _vaultAttachmentFileTemplate = new DataTemplate(typeof(AttachmentFileViewCell));
            _vaultAttachmentFolderTemplate = new DataTemplate(typeof(AttachmentFolderViewCell));
            _vaultAttachmentThumbFileTemplate = new DataTemplate(typeof(AttachmentThumbFileViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var vault = (VaultItem)item;
            // IsFolder is checked first, so a folder that also reports a thumbnail still gets the
            // folder cell.
            if (vault.IsFolder)
            {
                return _vaultAttachmentFolderTemplate;
            }

            return vault.HasThumbnail ? _vaultAttachmentThumbFileTemplate : _vaultAttachmentFileTemplate;
        }
    }
}
