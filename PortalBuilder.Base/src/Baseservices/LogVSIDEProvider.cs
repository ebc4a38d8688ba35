/*
 * Log provider with nothing to open or release. Its constructor already marks it initialized and
 * names it, so LogService.AddLogProvider skips Initialize, and Close does nothing.
 */
using System;

namespace PortalBuilder.Base.Baseservices
{
    public class LogVSIDEProvider : AbstractLogProvider
    {
        public LogVSIDEProvider():base()
        {
            m_IsInitialize = true;
            m_Name = "VSIDE Log";
        }
        #region ILogProvider Members

        public override void Close()
        {
        }

        public override void Initialize()
        {
        }

        public override void Add(ILogMessage iLogMessage)
        {
            try
            {
                // Messages whose level is not enabled in LogLevel, which stays All unless changed,
                // return here.
                if (!this.CheckLevel(iLogMessage.LogType))
                    return;
                
                string logmsg = string.Format("\nDate: {0}\nApplication: {1}\nType: {2}\nMessage: {3}\n",
                    iLogMessage.DateTime, iLogMessage.Application, iLogMessage.LogType, iLogMessage.Message);
            }
            catch
            { }
        }


        #endregion
        
    }
}
