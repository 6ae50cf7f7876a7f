/*
 * Lets a page receive a recurrence rule string together with its end date.
 */
using System;
namespace JaltaRix.Interfaces;

public interface IEventBuildingPage
{
    void SetRRule(string rrule, DateTime until);
}
