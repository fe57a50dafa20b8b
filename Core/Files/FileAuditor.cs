/*
 * Brings a local directory in line with a remote manifest. ValidateChecksums downloads a JSON map
 * from relative path to SHA-256 hex digest and records each entry whose local file is missing or
 * differs. ProcessDiscrepancies then downloads only those recorded paths. The recorded list is
 * state shared between the two calls, so the second must follow the first, and each validation
 * replaces the previous list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;

using Logging;

namespace Core.Files;

public class FileAuditor
{
    private readonly HttpFileService _fileService;
    private readonly List<string> _discrepancies = new();

    public FileAuditor(HttpFileService fileService)
    {
        _fileService = fileService;
    }

    public string Platform => OperatingSystem.IsWindows() ? "windows"
        : OperatingSystem.IsLinux() ? "linux"
        : OperatingSystem.IsMacOS() ? "osx"
        : "unknown";

    public void ValidateChecksums(string rootDirectory, string updateMetaPath)
    {
        Dictionary<string, string> checksums = JsonSerializer.Deserialize<Dictionary<string, string>>(_fileService.Download(updateMetaPath));
        _discrepancies.Clear();

        foreach (KeyValuePair<string, string> checksum in checksums)
        {
            string localPath = Path.Combine(rootDirectory, checksum.Key);
            // Convert.ToHexString yields uppercase, so upper-casing the manifest value makes the
            // comparison case-insensitive; a missing file short-circuits before any hashing.
            if (!File.Exists(localPath) || Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(localPath))) != checksum.Value.ToUpperInvariant())
            {
                _discrepancies.Add(checksum.Key);
            }
        }

        Logger.Information($"{_discrepancies.Count} of {checksums.Count} files need updating");
    }

    public void ProcessDiscrepancies(string rootDirectory, string remoteDirectory)
    {
        foreach (string path in _discrepancies)
        {
            Logger.Information($"Downloading {path}");
            string localPath = Path.Combine(rootDirectory, path);
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
            File.WriteAllBytes(localPath, _fileService.Download($"{remoteDirectory}/{path}"));
        }
    }
}
