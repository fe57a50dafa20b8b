/*
 * Tests the update flow against a local HTTP server, the syslog formatter's line shape together
 * with disposal of a console log service, and Linux scheme registration into a temporary HOME.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

using Core;
using Core.Files;
using Logging.Formatters;
using Logging.Services;
using Xunit;

namespace Launcher.Tests;

public class LauncherTests
{
    [Fact]
    public void UpdateDownloadsOnlyStaleAndMissingFiles()
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(root, "current.txt"), "current");
        File.WriteAllText(Path.Combine(root, "stale.txt"), "old");
        // The lowercase digests check that the auditor compares hashes without regard to case.
        Func<string, string> sha256 = text => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
        // Keys are absolute request paths because HttpFileService joins the base URL and path with
        // a slash; stale.txt's manifest hash is of "new", so it mismatches the "old" on disk.
        Dictionary<string, string> responses = new()
        {
            ["/list.json"] = JsonSerializer.Serialize(new Dictionary<string, string> { ["current.txt"] = sha256("current"), ["stale.txt"] = sha256("new"), ["sub/missing.txt"] = sha256("missing") }),
            ["/files/current.txt"] = "current",
            ["/files/stale.txt"] = "new",
            ["/files/sub/missing.txt"] = "missing",
        };

        // Binding port 0 lets the OS pick a free port, which is then released so HttpListener can
        // claim it.
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        using HttpListener listener = new();
        listener.Prefixes.Add($"{url}/");
        listener.Start();
        List<string> requested = new();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                requested.Add(path);
                using GZipStream gzip = new(context.Response.OutputStream, CompressionMode.Compress);
                gzip.Write(Encoding.UTF8.GetBytes(responses[path]));
            }
        });

        FileAuditor fileAuditor = new(new HttpFileService(url, new GzipService()));
        fileAuditor.ValidateChecksums(root, "list.json");
        fileAuditor.ProcessDiscrepancies(root, "files");

        Assert.Equal("new", File.ReadAllText(Path.Combine(root, "stale.txt")));
        Assert.Equal("missing", File.ReadAllText(Path.Combine(root, "sub/missing.txt")));
        Assert.DoesNotContain("/files/current.txt", requested);
    }

    [Fact]
    public void SysLogLineHasRfc5424ShapeAndDisposedServiceThrows()
    {
        string line = new SysLogFormatter().Format("ERROR", "broken");
        // Expects RFC 5424 fields: priority 3 (error severity, facility 0), version 1, a UTC
        // timestamp with microseconds, hostname, app name, a numeric process ID, message ID ERR,
        // nil structured data, then the message.
        Assert.Matches(@"^<3>1 \d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.\d{6}Z \S+ \S+ \d+ ERR - broken$", line);

        ConsoleLogService service = new(new NoneFormatter());
        service.Dispose();
        Assert.Throws<ObjectDisposedException>(() => service.Error("late"));
    }

    [Fact]
    public void LinuxRegistersSchemeHandler()
    {
        string home = Directory.CreateTempSubdirectory().FullName;
        // The assertions expect both the .desktop file and xdg-mime's mimeapps.list under this
        // temporary HOME.
        Environment.SetEnvironmentVariable("HOME", home);
        CustomProtocolRegistrar.Linux("skrim");

        Assert.Contains("MimeType=x-scheme-handler/skrim;", File.ReadAllText(Path.Combine(home, ".local/share/applications/skrim.desktop")));
        Assert.Contains("x-scheme-handler/skrim=skrim.desktop", File.ReadAllText(Path.Combine(home, ".config/mimeapps.list")));
    }
}
