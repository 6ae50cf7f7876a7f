/*
 * Classifies a login result; Invalid is zero, so a default value reads as Invalid.
 */
namespace JaltaRix;

public enum LoginResultAccountType
{
    Invalid = 0,
    Unmatched,
    MatchedAndFree,
    MatchedAndSubscribed
}
