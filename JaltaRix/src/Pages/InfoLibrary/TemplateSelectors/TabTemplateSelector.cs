/*
 * Supplies every item with the same TabCell template. The template is built once in the
 * constructor and returned whatever the item or container.
 */
using JaltaRix.Pages.InfoLibrary.Templates;
using Xamarin.Forms;

namespace JaltaRix.Pages.InfoLibrary.TemplateSelectors
{
    public class TabTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _tab;

        public TabTemplateSelector()
        {
            _tab = new DataTemplate(typeof(TabCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return _tab;
        }
    }
}
