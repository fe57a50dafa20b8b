/*
 * Static entry point that sends error and information messages to one shared console service using
 * the syslog formatter.
 */
using Logging.Formatters;
using Logging.Services;

namespace Logging;

public static class Logger
{
    private static ILogService _logService = new ConsoleLogService(new SysLogFormatter());

    public static void Error(string message)
    {
        _logService.Error(message);
    }

    public static void Information(string message)
    {
        _logService.Information(message);
    }
}
