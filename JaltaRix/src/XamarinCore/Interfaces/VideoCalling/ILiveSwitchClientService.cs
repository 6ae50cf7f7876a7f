/*
 * Contract for a registry of LiveSwitch client implementations keyed by call Guid, supporting
 * creation, lookup, removal and ending past clients.
 */
using JaltaRix.Interfaces.VideoCalling;
using System;

namespace JaltaRix.XamarinCore.Interfaces.VideoCalling
{
    public interface ILiveSwitchClientService
    {

        ILiveSwitchClientImplementation CreateLiveSwitchClientImplementation(Guid callGuid);
        ILiveSwitchClientImplementation GetLiveSwitchClientImplementation(Guid callGuid);
        void RemoveLiveSwitchClientImplementation(Guid callGuid);

        void EndPastClients(Guid callGuid);

    }
}
