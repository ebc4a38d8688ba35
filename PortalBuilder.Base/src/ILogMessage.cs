using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// ILogMessage interface defines a single log entry
    /// </summary>
    public interface ILogMessage
    {
        DateTime DateTime { get; set; }

        /// <summary>
        /// The type is LogLevelEnum despite the name LogType.
        /// </summary>
        LogLevelEnum LogType { get; set; }

        String Application { get; set; }

        String Message { get; set; }
    }
}
