/*
 * Renders each message through the injected formatter and writes it to the console in a
 * level-specific color, refusing output once disposed.
 */
using System;
using Logging.Formatters;

namespace Logging.Services;

public class ConsoleLogService : ILogService
{
    private readonly ILogFormatter _formatter;
    /// <summary>
    /// Set by Dispose and never cleared; checked before every write.
    /// </summary>
    private bool _disposed;

    public ConsoleLogService(ILogFormatter formatter)
    {
        _formatter = formatter;
    }

    public void Error(string message)
    {
        Log("ERROR", message, ConsoleColor.Red);
    }

    public void Warning(string message)
    {
        Log("WARNING", message, ConsoleColor.Yellow);
    }

    public void Information(string message)
    {
        Log("INFO", message, ConsoleColor.Cyan);
    }

    private void Log(string logLevel, string message, ConsoleColor color)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(ConsoleLogService));
        }

        string formattedMessage = _formatter.Format(logLevel, message);
        // The color is set before the write and reset after it, so later console output keeps the
        // default colors.
        Console.ForegroundColor = color;
        Console.WriteLine(formattedMessage);
        Console.ResetColor();
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
    }
}
