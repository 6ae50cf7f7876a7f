namespace JaltaRix.Pages.Navigation
{
    /// <summary>
    /// The loaders behind the three carousel templates of InitializeComponent: step one is the
    /// video slide (LoadOnboardingSlide), step two the matching step (CreateMatchingStepView),
    /// step three the plan selection (PlanSelectionTemplate).
    /// </summary>
    public partial class UserOnboardingPage
    {
        private sealed partial class OnboardingSlideLoader
        {
            internal object LoadDataTemplate() => root.LoadOnboardingSlide();
        }

        private sealed partial class MatchingStepLoader
        {
            internal object[] parentValues;
            internal UserOnboardingPage root;

            internal object LoadDataTemplate() => root.CreateMatchingStepView();
        }

        private sealed partial class PlanSelectionStepLoader
        {
            internal object[] parentValues;
            internal UserOnboardingPage root;

            internal object LoadDataTemplate() => new PlanSelectionTemplate { root = root }.LoadDataTemplate();
        }

        private sealed partial class PlanSelectionTemplate
        {
            internal UserOnboardingPage root;
        }
    }
}
