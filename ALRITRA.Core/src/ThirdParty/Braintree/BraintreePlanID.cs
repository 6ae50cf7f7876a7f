/*
 * Lists Braintree plan IDs and classifies a plan ID by tier or by membership. Both methods switch
 * over the same eight IDs, so a new plan has to be added to both switches to be treated the same
 * way. Matching is exact and case-sensitive.
 */
namespace ALRITRA.Core.ThirdParty.Braintree
{
    public class BraintreePlanID
    {
        public const string TPPremium = "ALRITRA-Premium";
        public const string TPPremiumYear = "ALRITRA-Premium-Year";
        public const string TPPremiumAndroid = "ALRITRA-Premium-Android";
        public const string TPPremiumYearAndroid = "ALRITRA-Premium-Year-Android";
        public const string TPPremium999 = "ALRITRA-Premium-999";
        
        public const string TPPremiumTier2 = "ALRITRA-Premium-Tier2";
        public const string TPPremiumTier2Android = "ALRITRA-Premium-Tier2-Android";
        public const string TPPremiumTier22499 = "ALRITRA-Premium-Tier2-2499";

        /// <summary>
        /// Returns 1 for the five Premium plans, 2 for the three Tier2 plans, and 0 for anything
        /// else, including null. For example, ALRITRA-Premium-Tier2-Android gives 2.
        /// </summary>
        public static int GetTierFromPlanID(string sPlanID)
        {
            switch (sPlanID)
            {
                case TPPremium:
                case TPPremiumYear:
                case TPPremiumAndroid:
                case TPPremiumYearAndroid:
                case TPPremium999:
                    return 1;
                case TPPremiumTier2:
                case TPPremiumTier2Android:
                case TPPremiumTier22499:
                    return 2;
                default:
                    return 0;
                    
            }
        }
        /// <summary>
        /// Returns true exactly when GetTierFromPlanID would return a non-zero tier.
        /// </summary>
        public static bool IsMembershipSubscription(string sPlanID)
        {
            switch (sPlanID)
            {
                case TPPremium:
                case TPPremiumYear:
                case TPPremiumAndroid:
                case TPPremiumYearAndroid:
                case TPPremium999:    
                case TPPremiumTier2:
                case TPPremiumTier2Android:
                case TPPremiumTier22499:
                    return true;
                default:
                    return false;
            }
        }
    }
}
