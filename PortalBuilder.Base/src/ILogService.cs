/*
 * Declares a logger with one method per severity, two Write overloads that take a level or a whole
 * message, and registration of ILogProvider sinks.
 */
using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// ILogService interface defines service logger interface  
    /// </summary>
    public interface ILogService
    {
        void Debug(String msg);
        void Info(String msg);
        void Warning(String msg);
        void Error(String msg);
        void Fatal(String msg);
        void Write(String msg, LogLevelEnum logLevel);
        void Write(ILogMessage iLogMessage);

        void AddLogProvider(ILogProvider iLogProvider);
    }

}
