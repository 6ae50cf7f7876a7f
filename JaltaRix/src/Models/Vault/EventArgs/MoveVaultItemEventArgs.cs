/*
 * Carries the list of vault items affected by a move, passed to event handlers as ordinary event
 * arguments.
 */
using System;
using System.Collections.Generic;
using ALRITRA.Core.Models.Vault;

namespace JaltaRix.Models.Vault.EventArgs
{
    public class MoveVaultItemEventArgs : System.EventArgs
    {
        public List<VaultItem> UpdatedVaultItems { get; set; }

        public MoveVaultItemEventArgs(List<VaultItem> updatedVaultItems)
        {
            UpdatedVaultItems = updatedVaultItems;
        }
    }
}
