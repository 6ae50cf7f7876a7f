// Stands in for Xamarin.FFImageLoading.Forms, which no registry here serves.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// One load of an image source, giving its bytes. Downloads are kept by address: in memory (CacheType All or
    /// not set) and in a folder under the temp folder (Disk or All or not set); None keeps nothing.
    /// </summary>
    internal class ImageLoad
    {
        private const int MemoryCacheSize = 64;

        private static readonly HttpClient Http = new HttpClient();

        private static readonly ConcurrentDictionary<string, byte[]> Memory = new ConcurrentDictionary<string, byte[]>();

        private static readonly string DiskFolder = Path.Combine(Path.GetTempPath(), "FFImageLoading");

        private readonly ImageSource _source;
        private readonly CacheType? _cacheType;
        private readonly int _retryCount;
        private readonly int _retryDelay;
        private readonly int _loadingDelay;
        private readonly Action<DownloadProgress> _progress;

        public ImageLoad(ImageSource source, CacheType? cacheType, int retryCount, int retryDelay, int loadingDelay,
                         Action<DownloadProgress> progress)
        {
            _source = source;
            _cacheType = cacheType;
            _retryCount = retryCount;
            _retryDelay = retryDelay;
            _loadingDelay = loadingDelay;
            _progress = progress;
        }

        private bool InMemory => _cacheType == null || _cacheType == CacheType.All;

        private bool OnDisk => _cacheType != CacheType.None;

        public async Task<byte[]> RunAsync(CancellationToken token)
        {
            if (_loadingDelay > 0)
            {
                await Task.Delay(_loadingDelay, token);
            }

            switch (_source)
            {
                case UriImageSource uriSource when uriSource.Uri == null:
                    throw new ArgumentException("The image address is empty.");
                case UriImageSource uriSource when uriSource.Uri.Scheme == "data":
                    return DecodeDataUri(uriSource.Uri.OriginalString);
                case UriImageSource uriSource when uriSource.Uri.IsFile:
                    return await File.ReadAllBytesAsync(uriSource.Uri.LocalPath, token);
                case UriImageSource uriSource:
                    return await DownloadCachedAsync(uriSource.Uri, token);
                case FileImageSource fileSource:
                    if (!File.Exists(fileSource.File))
                    {
                        throw new FileNotFoundException($"The image file '{fileSource.File}' is not on this machine.", fileSource.File);
                    }

                    return await File.ReadAllBytesAsync(fileSource.File, token);
                case IStreamImageSource streamSource:
                    using (var stream = await streamSource.GetStreamAsync(token))
                    {
                        if (stream == null)
                        {
                            throw new InvalidOperationException("The image stream is empty.");
                        }

                        var buffer = new MemoryStream();
                        await stream.CopyToAsync(buffer, token);
                        return buffer.ToArray();
                    }
                case FontImageSource _:
                    // A glyph of a font: nothing to fetch.
                    return Array.Empty<byte>();
                default:
                    throw new NotSupportedException($"Can't load an image from {_source.GetType().Name}.");
            }
        }

        private static byte[] DecodeDataUri(string address)
        {
            // data:[<media type>][;base64],<data>
            var comma = address.IndexOf(',');
            if (comma < 0)
            {
                throw new FormatException("The data: address has no data.");
            }

            var header = address.Substring(0, comma);
            var data = address.Substring(comma + 1);
            return header.EndsWith(";base64", StringComparison.OrdinalIgnoreCase)
                ? Convert.FromBase64String(Uri.UnescapeDataString(data))
                : Encoding.UTF8.GetBytes(Uri.UnescapeDataString(data));
        }

        private async Task<byte[]> DownloadCachedAsync(Uri uri, CancellationToken token)
        {
            var key = uri.AbsoluteUri;
            if (InMemory && Memory.TryGetValue(key, out var kept))
            {
                return kept;
            }

            var diskPath = Path.Combine(DiskFolder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))));
            byte[] bytes;
            // A cached file is read back however old it is, whereas the library's disk cache drops
            // entries after a configured duration.
            if (OnDisk && File.Exists(diskPath))
            {
                bytes = await File.ReadAllBytesAsync(diskPath, token);
            }
            else
            {
                bytes = await DownloadWithRetriesAsync(uri, token);
                if (OnDisk)
                {
                    Directory.CreateDirectory(DiskFolder);
                    await File.WriteAllBytesAsync(diskPath, bytes, token);
                }
            }

            if (InMemory)
            {
                // Reaching the limit empties the whole memory cache at once, rather than evicting
                // images one at a time as the library's memory cache does.
                if (Memory.Count >= MemoryCacheSize)
                {
                    Memory.Clear();
                }

                Memory[key] = bytes;
            }

            return bytes;
        }

        private async Task<byte[]> DownloadWithRetriesAsync(Uri uri, CancellationToken token)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return await DownloadAsync(uri, token);
                }
                catch (Exception ex) when (attempt < _retryCount && !token.IsCancellationRequested
                                           && (ex is HttpRequestException || ex is IOException || ex is TaskCanceledException))
                {
                    await Task.Delay(Math.Max(0, _retryDelay), token);
                }
            }
        }

        private async Task<byte[]> DownloadAsync(Uri uri, CancellationToken token)
        {
            using var response = await Http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, token);
            response.EnsureSuccessStatusCode();
            var total = (int)(response.Content.Headers.ContentLength ?? 0);
            using var body = await response.Content.ReadAsStreamAsync(token);
            var bytes = new MemoryStream();
            var buffer = new byte[81920];
            int read;
            while ((read = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
            {
                bytes.Write(buffer, 0, read);
                _progress(new DownloadProgress((int)bytes.Length, total));
            }

            return bytes.ToArray();
        }
    }
}
