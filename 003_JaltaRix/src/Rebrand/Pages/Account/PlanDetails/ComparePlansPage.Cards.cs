namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    /// <summary>
    /// The loaders behind the plan carousel's card template: bpz builds a plan card
    /// (ComparePlansPage.PlanCardTemplate.xaml.cs), bqa a row of its feature list (CreateFeatureItemTemplate).
    /// </summary>
    public partial class ComparePlansPage
    {
        private sealed partial class bpz
        {
            internal object[] parentValues;
            internal ComparePlansPage root;

            private sealed class bqa
            {
                internal object[] parentValues;
                internal ComparePlansPage root;

                internal object LoadDataTemplate() => root.CreateFeatureItemTemplate().CreateContent();
            }
        }
    }
}
