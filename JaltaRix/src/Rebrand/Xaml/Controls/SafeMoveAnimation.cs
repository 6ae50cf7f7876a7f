using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Controls
{
    /// <summary>
    /// The popup move animation, except that a failure while a sub page animates in or out (for
    /// example a page already torn down) is reported instead of breaking the navigation.
    /// </summary>
    public class SafeMoveAnimation : MoveAnimation
    {
        public SafeMoveAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
            : base(positionIn, positionOut)
        {
        }

        public override async Task Appearing(View content, PopupPage page)
        {
            try
            {
                await base.Appearing(content, page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public override async Task Disappearing(View content, PopupPage page)
        {
            try
            {
                await base.Disappearing(content, page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
