namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    /// <summary>
    /// The loaders behind the plan carousel's card template: PlanCardLoader builds a plan card
    /// (ComparePlansPage.PlanCardTemplate.xaml.cs), FeatureItemLoader a row of its feature list (CreateFeatureItemTemplate).
    /// </summary>
    public partial class ComparePlansPage
    {
        private sealed partial class PlanCardLoader
        {
            internal object[] parentValues;
            internal ComparePlansPage root;

            private sealed class FeatureItemLoader
            {
                internal object[] parentValues;
                internal ComparePlansPage root;

                internal object LoadDataTemplate() => root.CreateFeatureItemTemplate().CreateContent();
            }
        }
    }
}
