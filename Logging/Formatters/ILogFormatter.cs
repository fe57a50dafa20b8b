/*
 * Contract for turning a level name and message into one output line.
 */
namespace Logging.Formatters;

public interface ILogFormatter
{
    string Format(string logLevel, string message);
}
