/*
 * Uploads a stream to Azure Blob Storage. It first asks the API service for an upload token for
 * the given container and blob, then builds a BlobClient from the returned token URI, rewinds the
 * stream if possible and uploads it with the given content type. Every failure, whether a rejected
 * token request or an exception, becomes false, and exceptions are reported in the background.
 */
namespace JaltaRix.Managers;

using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Helpers;
using Services.Api;
using System;
using System.IO;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.Storage;

public class StorageManager
{
    private readonly StorageUploadTokenApiService _storageUploadTokenApiService;

	public StorageManager(StorageUploadTokenApiService storageUploadTokenApiService)
	{
	    _storageUploadTokenApiService = storageUploadTokenApiService;
	}
	
	public async Task<bool> UploadFromStreamAsync(Stream source, string containerName, string blobName, string contentType)
	{
	    try
	    {
	        var tokenResult = await _storageUploadTokenApiService.GetStorageUploadTokenAsync(new StorageUploadTokenRequest
	        {
	            BlobName = blobName,
	            ContainerName = containerName
	        });

	        // A failed token request returns false without reporting anything.
	        if (tokenResult.Success == false) return false;
	        
	        // The token URI is used as the whole blob address, so it must carry both the location
	        // and the authorisation.
	        var blobClient = GetBlobClientForUpload(source, tokenResult.Value.TokenUri);
	        var headers = new BlobHttpHeaders { ContentType = contentType };
	        
	        // ConfigureAwait(false) means the code after the upload may run off the caller's
	        // synchronisation context.
	        await blobClient.UploadAsync(source, headers).ConfigureAwait(false);

	        return true;
	    }

	    catch (Exception e)
	    {
	        RaygunHelper.SendInBackground(e);
	        return false;
	    }
	}

	private static BlobClient GetBlobClientForUpload(Stream source, string blobSasUri)
    {
        var blobClient = new BlobClient(new Uri(blobSasUri));
        
        // Rewinding means the whole stream is uploaded. For example, a stream just written up to
        // position 1024 would otherwise upload only the bytes after that point. A stream that
        // cannot seek is uploaded from its current position.
        if (source.CanSeek && 0 != source.Position)
        {
            source.Seek(0, SeekOrigin.Begin);
        }

        return blobClient;
    }
}
