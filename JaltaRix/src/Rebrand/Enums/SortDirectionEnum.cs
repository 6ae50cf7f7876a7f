/*
 * Sets the sort direction; ASC is zero, so the default order is ascending.
 */
namespace JaltaRix.Rebrand.Enums;

public enum SortDirectionEnum
{
    ASC = 0,
    DESC
}
