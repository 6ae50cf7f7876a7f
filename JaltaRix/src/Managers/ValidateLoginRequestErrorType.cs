/*
 * Names which login field failed validation; the default value is InvalidUsername.
 */
namespace JaltaRix.Managers;

public enum ValidateLoginRequestErrorType
{
    InvalidUsername = 0,
    InvalidPassword
}
