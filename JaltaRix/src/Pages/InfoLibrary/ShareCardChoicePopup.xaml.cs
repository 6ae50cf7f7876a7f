/*
 * Popup asking whether to share a card, which writes the answer into the CreateCardPage that
 * opened it: closing stores false, sharing stores true, and either button then dismisses every
 * open popup.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Enums;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareCardChoicePopup : PopupPage
    {
        /// <summary>
        /// Page that receives the choice through its SharePopupResults property.
        /// </summary>
        private readonly CreateCardPage _parent;

        public ShareCardChoicePopup(CreateCardPage parent)
        {
            InitializeComponent();
            _parent = parent;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Stored before the popups are removed.
            _parent.SharePopupResults = false;
            PopupNavigation.Instance.PopAllAsync();
        }

        private void ShareCardButton_Clicked(object sender, EventArgs e)
        {
            _parent.SharePopupResults = true;
            PopupNavigation.Instance.PopAllAsync();
        }
    }
}
