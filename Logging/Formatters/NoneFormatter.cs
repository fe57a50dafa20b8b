/*
 * Passes the message through unchanged, ignoring the level; null becomes empty.
 */
namespace Logging.Formatters;

public class NoneFormatter : ILogFormatter
{
    public string Format(string logLevel, string message)
    { 
        return message ?? "";
    }
}
