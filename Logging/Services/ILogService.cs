/*
 * Level-specific logging contract whose implementations must also be disposable.
 */
using System;

namespace Logging.Services;

public interface ILogService : IDisposable
{
    void Error(string message);
    void Warning(string message);
    void Information(string message);
}
