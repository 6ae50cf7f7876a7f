/*
 * Lists the steps of password recovery; StepOne is the implicit zero and the default.
 */
namespace JaltaRix.Rebrand.Enums;

public enum ForgotPasswordStep
{
    StepOne,
    StepTwoEmail
}
