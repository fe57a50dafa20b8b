/*
 * Builds one RFC 5424-style syslog line per call. The level name picks both the bracketed priority
 * number and a short message ID. Host, app name, process ID and UTC timestamp are read fresh from
 * the environment on each call.
 */
using System;
using System.Diagnostics;

namespace Logging.Formatters;

public class SysLogFormatter : ILogFormatter
{
    public string Format(string logLevel, string message)
    {
        string processId = Process.GetCurrentProcess().Id.ToString();
        string msgId = GetMessageId(logLevel);

        string hostName = Environment.MachineName;
        string appName = AppDomain.CurrentDomain.FriendlyName;
        // A single dash is the RFC 5424 marker for absent structured data.
        string structuredData = "-";

        // RFC 5424: <PRI>VERSION TIMESTAMP HOSTNAME APP-NAME PROCID MSGID STRUCTURED-DATA MSG
        return $"<{GetSyslogSeverity(logLevel)}>1 {DateTime.UtcNow:yyyy-MM-ddTHH:mm:ss.ffffffZ} {hostName} {appName} {processId} {msgId} {structuredData} {message}";
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "info" or unknown names get 5; with no facility
    /// added, ERROR yields &lt;3&gt;.
    /// </summary>
    private int GetSyslogSeverity(string logLevel)
    {
        return logLevel switch
        {
            "DEBUG" => 7,
            "INFO" => 6,
            "NOTICE" => 5,
            "WARNING" => 4,
            "ERROR" => 3,
            "CRITICAL" => 2,
            "ALERT" => 1,
            "EMERGENCY" => 0,
            _ => 5
        };
    }

    /// <summary>
    /// Unknown levels report ID INFO even though their severity is 5.
    /// </summary>
    private string GetMessageId(string logLevel)
    {
        return logLevel switch
        {
            "DEBUG" => "DEBUG",
            "INFO" => "INFO",
            "NOTICE" => "NOTICE",
            "WARNING" => "WARN",
            "ERROR" => "ERR",
            "CRITICAL" => "CRIT",
            "ALERT" => "ALERT",
            "EMERGENCY" => "EMERG",
            _ => "INFO"
        };
    }
}
