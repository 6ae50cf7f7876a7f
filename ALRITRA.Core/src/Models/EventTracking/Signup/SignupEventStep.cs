namespace ALRITRA.Core.Models.EventTracking.Signup
{
    /// <summary>
    /// The signup step numbers sent as SignupEventProperties.Step.
    /// </summary>
    public enum SignupEventStep
    {
        StepOne = 1,
        StepTwo = 2,
        StepThree = 3,
        StepFour = 4
    }
}
