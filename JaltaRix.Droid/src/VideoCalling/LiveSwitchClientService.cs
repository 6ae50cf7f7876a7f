/*
 * Keeps the per-call LiveSwitchClientImplementation instances, looked up by CallGuid, and is
 * registered as a Xamarin.Forms dependency. Lookups and removals use First, so an unknown guid
 * throws InvalidOperationException. Creation does not check for duplicates, so a repeated guid is
 * stored twice and the earliest entry wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Util;
using JaltaRix.Interfaces;
using JaltaRix.Interfaces.VideoCalling;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Interfaces.VideoCalling;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.VideoCalling.LiveSwitchClientService))]
namespace JaltaRix.Droid.VideoCalling
{
	public class LiveSwitchClientService : ILiveSwitchClientService
	{
		private List<ILiveSwitchClientImplementation> _clients = new List<ILiveSwitchClientImplementation>();

		public LiveSwitchClientService()
		{
		}

		public ILiveSwitchClientImplementation CreateLiveSwitchClientImplementation(Guid callGuid)
		{
			var client = new LiveSwitchClientImplementation(callGuid);
			_clients.Add(client);
			return client;
		}

		public ILiveSwitchClientImplementation GetLiveSwitchClientImplementation(Guid callGuid)
		{
			return _clients.Where(x => x.CallGuid == callGuid).First();
		}

		public void RemoveLiveSwitchClientImplementation(Guid callGuid)
		{
			// Removes only the first match, and the exception for an unknown guid reaches the
			// caller.
			_clients.Remove(_clients.Where(x => x.CallGuid == callGuid).First());
		}

		public void EndPastClients(Guid callGuid)
		{
			try
			{
				if (_clients.Any(x => x.CallGuid != callGuid)) {
					// ToList copies the matches so the list can be changed while looping. Every
					// client whose guid differs from the current call is dropped.
					foreach (var _client in _clients.Where(x => x.CallGuid != callGuid).ToList())
					{
						_clients.Remove(_client);
					}
				}
			}
			catch (Exception e)
			{
			    RaygunHelper.SendInBackgroundNative(e);
			}
		}
	}
}
