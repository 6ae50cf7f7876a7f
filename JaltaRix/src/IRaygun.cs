/*
 * Contract for sending an exception in the background and for setting a user ID.
 */
using System;

namespace JaltaRix
{
	public interface IRaygun
	{
        void SendInBackground(Exception ex);
		void SetRaygunUser(string userID);
	}
}
