/*
 * Builds a file auditor over an HTTP file service with gzip support, whose host comes from
 * DOWNLOAD_HOST or a fixed default. It stops on platforms starting with 'o', syncs the working
 * directory against platform metadata, then registers the "skrim" protocol.
 */
using System;
using System.IO;

using Logging;

using Core;
using Core.Files;
using Core.Strings;


internal class Program
{
    /// <summary>
    /// Check to see if a new file version exists and download it if needed.
    /// </summary>
    private static void Main(string[] args)
    {
        FileAuditor fileAuditor = new(
            new HttpFileService(Environment.GetEnvironmentVariable("DOWNLOAD_HOST") ?? "https://download.game-host.example", new GzipService())
        );

        if (fileAuditor.Platform[0] == 'o')
        {
            Logger.Error("OSX Unsupported");
            Console.ReadKey();
            return;
        }

        // Everything is resolved against the process's current directory, not the executable's
        // location.
        string rootDirectory = Directory.GetCurrentDirectory();
        string updateMetaPath = $"Launcher/{fileAuditor.Platform}.json";

        fileAuditor.ValidateChecksums(rootDirectory, updateMetaPath);
        fileAuditor.ProcessDiscrepancies(rootDirectory, $"Launcher/{fileAuditor.Platform}");

        switch (fileAuditor.Platform[0])
        {
            case 'l':
                CustomProtocolRegistrar.Linux("skrim");
                break;
            case 'o':
                CustomProtocolRegistrar.Osx("skrim");
                break;
            case 'w':
                // The Windows handler points at the camel-cased "Launcher" executable in the
                // working directory.
                CustomProtocolRegistrar.Windows("skrim", $"{rootDirectory}/{StringExtensions.ToCamelCase("Launcher")}.exe");
                break;
            default:
                Logger.Error($"Unknown OS -- {fileAuditor.Platform} -- {fileAuditor.Platform[0]}");
                break;
        }

        // Both exit paths wait for a key so the console output stays readable.
        Logger.Information("Press any key...");
        Console.ReadKey();
    }
}
