using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// ILogProvider interface defines loging provider interface  
    /// </summary>
    public interface ILogProvider
    {
        void Initialize();

        Boolean IsInitialize { get; }

        /// <summary>
        /// Settable per provider, independently of the other providers.
        /// </summary>
        LogLevelEnum LogLevel { get; set; }

        string Name { get; }

        void Add(ILogMessage iLogMessage);

        void Close();
    }
}
