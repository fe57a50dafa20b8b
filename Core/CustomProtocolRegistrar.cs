/*
 * Registers a program as the handler for a custom URL scheme, with one static method per operating
 * system and no shared state; the macOS method only throws.
 */
using System;
using System.Diagnostics;
using System.IO;

using Microsoft.Win32;

namespace Core;

public static class CustomProtocolRegistrar
{
    public static void Linux(string scheme)
    {
        string applications = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "applications");
        Directory.CreateDirectory(applications);
        // Exec passes the clicked URL to the program through %u, and xdg-mime then makes this
        // entry the default handler for the scheme.
        File.WriteAllText(Path.Combine(applications, $"{scheme}.desktop"),
            $"[Desktop Entry]\nType=Application\nName={scheme}\nExec=\"{Environment.ProcessPath}\" %u\nMimeType=x-scheme-handler/{scheme};\n");
        Process.Start("xdg-mime", $"default {scheme}.desktop x-scheme-handler/{scheme}").WaitForExit();
    }

    public static void Osx(string scheme)
    {
        throw new PlatformNotSupportedException($"{scheme}:// links on OSX need an app bundle");
    }

    public static void Windows(string scheme, string executablePath)
    {
        using RegistryKey key = Registry.CurrentUser.CreateSubKey($@"Software\Classes\{scheme}");
        key.SetValue("", $"URL:{scheme}");
        // The empty "URL Protocol" value marks the class key as a URL scheme, and %1 in the
        // command below receives the URL.
        key.SetValue("URL Protocol", "");
        using RegistryKey command = key.CreateSubKey(@"shell\open\command");
        command.SetValue("", $"\"{executablePath}\" \"%1\"");
    }
}
