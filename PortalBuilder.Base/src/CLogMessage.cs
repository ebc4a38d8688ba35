using System;
using System.Diagnostics;

namespace PortalBuilder.Base
{
	/// <summary>
	/// structure for generic information exchange within the application
	/// </summary>
    public class CLogMessage : ILogMessage
	{
        /// <summary>
        /// Log Messagae Types Information , debug warning or error
        /// </summary>
        protected LogLevelEnum m_LogLevel;
        
        /// <summary>
        /// Data time of an error rise
        /// </summary>
        protected DateTime m_DateTime = DateTime.Now;

        /// <summary>
        /// Process Application Name
        /// </summary>
        protected string m_Application = string.Empty;
        /// <summary>
        /// Log Error Message 
        /// </summary>
        protected string m_Message = string.Empty;
        
        /// <summary>
        /// Default Messege
        /// </summary>
        public CLogMessage()
        {
            m_DateTime = DateTime.Now;
            // The level stays All until the two-argument constructor or the LogType setter
            // overrides it.
            m_LogLevel = LogLevelEnum.All;
            // The host process name is read once, when the message is created; later changes to
            // the process are not reflected.
            m_Application = Process.GetCurrentProcess().ProcessName;
        }

        /// <summary>
        /// Chains to the default constructor so the timestamp and process name are still filled in.
        /// The message is stored as given, null included.
        /// </summary>
        public CLogMessage(LogLevelEnum logLevel, string msg)
            : this()
        {
            m_LogLevel = logLevel;
            m_Message = msg;

        }

        /// <summary>
        /// Log Massege DateTime
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return m_DateTime;
            }
            set
            {
                m_DateTime = value;
            }
        }
        /// <summary>
        /// Message Log Level 
        /// </summary>
        public LogLevelEnum LogType
        {
            get
            {
                return m_LogLevel;
            }
            set
            {
                m_LogLevel = value;
            }
        }
        /// <summary>
        /// Process Application Name
        /// </summary>
        public string Application
        {
            get
            {
                return m_Application;
            }
            set
            {
                m_Application = value;
            }
        }

        /// <summary>
        /// Log messages info or error type 
        /// </summary>
        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message = value;
            }
        }

        /// <summary>
        /// Returns only the message text, leaving out level, time and application, and gives null
        /// if a null message was set.
        /// </summary>
        public override string ToString()
        {
            return m_Message;
        }
    }
}
