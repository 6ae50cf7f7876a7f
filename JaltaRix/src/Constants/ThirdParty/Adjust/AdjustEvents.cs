/*
 * Holds short fixed token strings, one const per tracked app event. They cover account creation,
 * plan upgrades, cancellation, minute purchases, and onboarding page views, plan taps and swipes.
 * The values are opaque codes unrelated to the field names, so only the field name links a token
 * to its event, and a wrong token cannot be spotted by looking at the value.
 */
namespace JaltaRix.Constants.ThirdParty.Adjust
{
    public class AdjustEvents
    {
        public const string AccountCreated = "ckjxwh";
        public const string UpgradedToStandard = "nu8iua";
        public const string UpgradedToPremium = "xwypqy";
        public const string CanceledSubscription = "p8wb3u";
        public const string PurchasedCallMinutes = "78sikc";

        /// <summary>
        /// The create-account and sign-in onboarding flows each have three page tokens, numbered 1
        /// to 3 in the field names.
        /// </summary>
        public const string OnboardingCreateAccountPage1 = "15h4pt";
        public const string OnboardingCreateAccountPage2 = "8ub0li";
        public const string OnboardingCreateAccountPage3 = "9p3tu0";

        /// <summary>
        /// There is one tap token per plan choice in onboarding, two in all.
        /// </summary>
        public const string OnboardingStandardPlanTapped = "lr8p4r";
        public const string OnboardingPremiumPlanTapped = "dbdutj";

        public const string OnboardingSignInPage1 = "qv2air";
        public const string OnboardingSignInPage2 = "gvl1e4";
        public const string OnboardingSignInPage3 = "ac1187";

        /// <summary>
        /// Swipe tokens are directional, with a forward and a backward token for each pair of
        /// adjacent pages, four in all. No token is defined for a swipe directly between pages 1
        /// and 3.
        /// </summary>
        public const string OnboardingSwipePage1To2 = "ub64aw";
        public const string OnboardingSwipePage2To1 = "l9f28b";
        public const string OnboardingSwipePage2To3 = "w55yii";
        public const string OnboardingSwipePage3To2 = "ho5kq7";
    }
}
