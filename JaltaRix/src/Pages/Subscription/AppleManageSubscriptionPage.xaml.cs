/*
 * A subscription-management screen that shows the user's current tier, its plan name, a canceled
 * marker and a price, plus the next billing date. The constructor sets tier visibility first, then
 * fills the labels for tier 1 or 2. The upgrade handler either warns holders of an active older
 * auto-renewing product through an action sheet or goes straight to the purchase page. The other
 * handlers close the modal or open the store's subscription settings, and every handler reports
 * exceptions instead of rethrowing them.
 */
using System;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.TPControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ALRITRA.Core.Models.Subscription;
using Acr.UserDialogs;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Subscription
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ManageAppleSubscriptionPage : BaseContentPage
  {
    /// <summary>
    /// Set once in the constructor; every handler reads its Tier, ProductId and Canceled values.
    /// </summary>
    private ALRITRA.Core.Models.Subscription.Subscription _subscription;
    private readonly UserDataManager _userDataManager;

    public ManageAppleSubscriptionPage(ALRITRA.Core.Models.Subscription.Subscription subscription) : base(true, false)
    {
      try
      {
        // Resolved here, before InitializeComponent; only the upgrade handler uses it.
        _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
        InitializeComponent();
        _subscription = subscription;
        On<iOS>().SetUseSafeArea(true);
        // Must run after the field is assigned, since the visibility choice reads its Tier.
        SetupTierLayout();
        if (_subscription.Tier == 1)
        {
          SetStandardSubscriptionDetails();
        }
        else if (_subscription.Tier == 2)
        {
          SetPremiumSubscriptionDetails();
        }

        // Formatted with the current culture's short date pattern, so the label's order and
        // separators follow device settings.
        NextBillingDateLabel.Text = subscription.ExpiresDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
      }
      catch (Exception e)
      {
        // Any failure in construction is reported and swallowed, so the page still opens with
        // whatever was set before the exception.
        RaygunHelper.SendInBackground(e);
      }
    }

    private void SetupTierLayout()
    {
      // Tier 3 or above counts as premium and tier 0 or below as standard, but the detail labels
      // are filled only for exactly 1 or 2.
      if (_subscription.Tier >= 2)
      {
        StandardSubscriptionLayout.IsVisible = false;
        PremiumSubscriptionLayout.IsVisible = true;
        PremiumUpgradeLayout.IsVisible = false;
      }
      else if (_subscription.Tier <= 1)
      {
        StandardSubscriptionLayout.IsVisible = true;
        PremiumSubscriptionLayout.IsVisible = false;
        PremiumUpgradeLayout.IsVisible = true;
      }
    }

    private void SetStandardSubscriptionDetails()
    {

      // A canceled subscription keeps its plan name with a suffix, since it still shows until it
      // ends.
      if (!_subscription.Canceled)
      {
        StandardSubscriptionLabel.Text = "Standard Plan";
      }
      else
      {
        StandardSubscriptionLabel.Text = "Standard Plan (Canceled)";
      }

      // Two older product ids and the tier-1 id all map to the same price; any other id leaves the
      // price label unchanged.
      if ((_subscription.ProductId == "com.dranevel.iphone.dranevelpremiumsub.autorenewingsubscription.duration1month") || (_subscription.ProductId == "com.dranevel.iphone.dranevelpremiumsub.nonrenewingsubscription.duration1month"))
      {
        StandardSubscriptionPriceLabel.Text = "$9.99/mo";
      }

      if (_subscription.ProductId == "com.dranevel.subscription.tier1")
      {
        StandardSubscriptionPriceLabel.Text = "$9.99/mo";
      }
    }

    private void SetPremiumSubscriptionDetails()
    {

      if (!_subscription.Canceled)
      {
        PremiumSubscriptionLabel.Text = "Premium Plan";
      }
      else
      {
        PremiumSubscriptionLabel.Text = "Premium Plan (Canceled)";
      }

      if ( _subscription.ProductId == "com.dranevel.subscription.tier2")
      {
        PremiumSubscriptionPriceLabel.Text = "$24.99/mo";

      }
    }

    private async void SelectPremiumButton_Clicked(System.Object sender, System.EventArgs e)
    {
      try
      {
        _eventTrackingService.TrackSettingsCtaUpgrade();

        // Only an active subscription to this older auto-renewing product triggers the warning;
        // when canceled it takes the normal upgrade path.
        if (_subscription.ProductId == "com.dranevel.iphone.dranevelpremiumsub.autorenewingsubscription.duration1month")
        {
          if (!_subscription.Canceled)
          {
            var actionSheetConfig = new ActionSheetConfig()
            .SetMessage("You currently have an older subscription plan with DraneVel. To prevent issues with your account, please cancel your current subscription before upgrading to Premium.");
            actionSheetConfig.Add("Manage Apple Subscription", async () =>
            {
              await Launcher.TryOpenAsync("itms-apps://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
            });
            actionSheetConfig.Add("Upgrade to Premium", async () =>
            {
              await PushNavigationPage(new PurchaseSubscriptionPage(UserData.UserSubscriptionInfo, true));
            });
            actionSheetConfig.SetCancel("Close", null);
            // Not awaited: the chosen option's callback runs later, after this handler has
            // returned.
            UserDialogs.Instance.ActionSheet(actionSheetConfig);
          }
          else
          {
            // Called with false before each direct push so the purchase page gets current
            // subscription info.
            await _userDataManager.UserSubscriptionEmptyCheck(false);
            await PushNavigationPage(new PurchaseSubscriptionPage(UserData.UserSubscriptionInfo, true));
          }
        }
        else
        {
          await _userDataManager.UserSubscriptionEmptyCheck(false);
          await PushNavigationPage(new PurchaseSubscriptionPage(UserData.UserSubscriptionInfo, true));
        }
      }
      catch (Exception exception)
      {
        RaygunHelper.SendInBackground(exception);
      }
    }

    async void CancelItem_ClickedAsync(System.Object sender, System.EventArgs e)
    {
      try
      {
        // Pops the top modal page, so this page is expected to have been shown modally.
        await Navigation.PopModalAsync();
      }
      catch (Exception exception)
      {
        RaygunHelper.SendInBackground(exception);
      }
    }

    private async void ManageSubscriptionButton_ClickedAsync(object sender, EventArgs e)
    {
      try
      {
        // TryOpenAsync returns false instead of throwing when the URL cannot be opened, and that
        // result is ignored.
        await Launcher.TryOpenAsync("itms-apps://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");

      }
      catch (Exception exception)
      {
        RaygunHelper.SendInBackground(exception);
      }
    }
  }
}
