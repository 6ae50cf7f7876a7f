/*
 * Carries an account's premium state and numeric subscription type, alongside the subscription
 * records it may hold: one general membership subscription and two Apple ones.
 */
using ALRITRA.Core.Models.Subscription;
using PrideTor.SelmeVan;
using System.Data.SqlClient;

namespace PrideTor
{
    public class AccountStatusResult
    {
        public bool IsPremium { get; set; }
        public int SubscriptionType { get; set; }
        public MembershipSubscription Subscription { get; set; }
        public TPMembershipSubscriptionApple SubscriptionApple { get; set; }
        public MembershipSubscriptionAppleRenewing SubscriptionAppleRenewing { get; set; }
    }
}
