/*
 * Decompresses a complete gzip byte array in memory and returns the inflated bytes as a new array.
 */
using System.IO;
using System.IO.Compression;

namespace Core.Files;

public class GzipService
{
    public byte[] Decompress(byte[] data)
    {
        using GZipStream gzip = new(new MemoryStream(data), CompressionMode.Decompress);
        using MemoryStream output = new();
        gzip.CopyTo(output);
        return output.ToArray();
    }
}
