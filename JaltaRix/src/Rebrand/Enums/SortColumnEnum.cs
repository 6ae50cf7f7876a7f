/*
 * Sets the column to sort by; Name is zero and therefore the default.
 */
namespace JaltaRix.Rebrand.Enums;

public enum SortColumnEnum
{
    Name = 0,
    CreatedDate,
    FileSize
}
