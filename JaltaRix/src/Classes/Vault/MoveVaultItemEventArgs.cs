/*
 * Event arguments that carry the list of updated vault items given to the constructor; the list is
 * stored as passed, not copied.
 */
using System;
using System.Collections.Generic;
using PrideTor;

namespace JaltaRix.Classes.Vault
{
	public class MoveVaultItemEventArgs : EventArgs
	{
		public List<TPVaultItem> UpdatedVaultItems { get; set; }
		public MoveVaultItemEventArgs(List<TPVaultItem> updatedVaultItems)
		{
			UpdatedVaultItems = updatedVaultItems;
		}
	}
}
