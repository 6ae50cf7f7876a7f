/*
 * Returns a shared item's file name, size, download URL and nullable expiry as Value. FileSize is
 * held as text, not as a number.
 */
using System;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Vault;

namespace ALRITRA.Core.DTOs.Vault.Results
{
    public class GetSharedVaultItemResult : ApiRequestResult<GetSharedVaultItemResponse, GetSharedVaultItemError>
    {

    }

    public class GetSharedVaultItemResponse
    {
        public DateTime? ExpiresWhen { get; set; }
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public string DownLoadUrl { get; set; }
    }
}
