/*
 * Base for log sinks used by LogService: subclasses open resources in Initialize, write in Add and
 * release in Close, and call CheckLevel in Add to drop messages outside LogLevel, which starts as
 * All.
 */
using System.ComponentModel;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Base class for log providers implents the ILogProvider interface
    /// </summary>
    public abstract class AbstractLogProvider : Component, ILogProvider
    {
        protected bool m_IsInitialize;
        protected LogLevelEnum m_LogLevel = LogLevelEnum.All;
        protected string m_Name = string.Empty ;
        public AbstractLogProvider()
        {
        }

        #region ILogProvider Members

        public virtual bool IsInitialize
        {
            get { return m_IsInitialize; }
        }

        public abstract void Initialize();

        public virtual LogLevelEnum LogLevel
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

        public virtual string Name
        {
            get { return m_Name; }
        }

        public abstract void Add(ILogMessage iLogMessage);

        public abstract void Close();

        #endregion
        #region Protected methods
        
        protected virtual bool CheckLevel(LogLevelEnum logLevel)
        {
            // Passes only when every bit of logLevel is also set in LogLevel: with LogLevel set to
            // Info | Error and distinct bit values, Info passes and Debug fails, and a level of
            // zero always passes.
            if ((this.LogLevel & logLevel) == logLevel)
                return true;
            else
                return false;
        }
        #endregion
    }
}
