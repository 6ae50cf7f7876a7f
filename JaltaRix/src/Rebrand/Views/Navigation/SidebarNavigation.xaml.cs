/*
 * Sidebar page built from XAML, passing true and false to BaseContentPage's constructor.
 */
using JaltaRix.TPControls;

namespace JaltaRix.Rebrand.Views.Navigation
{
    public partial class SidebarNavigation : BaseContentPage
    {
        public SidebarNavigation() : base(true, false)
        {
            InitializeComponent();
        }
    }
}
