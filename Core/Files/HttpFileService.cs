/*
 * Fetches a file by its path relative to a base URL, blocking until the whole body arrives, and
 * returns it gzip-decompressed, so every served file must be gzip-compressed.
 */
using System.Net.Http;

namespace Core.Files;

public class HttpFileService
{
    private readonly HttpClient _httpClient = new();
    private readonly string _baseUrl;
    private readonly GzipService _gzipService;

    public HttpFileService(string baseUrl, GzipService gzipService)
    {
        _baseUrl = baseUrl;
        _gzipService = gzipService;
    }

    public byte[] Download(string path)
    {
        byte[] data = _httpClient.GetByteArrayAsync($"{_baseUrl}/{path}").GetAwaiter().GetResult();
        return _gzipService.Decompress(data);
    }
}
