/*
 * Sends log messages out to a list of providers. InitilizeService starts a lowest-priority queue
 * thread named LOG_THREAD and registers the text and IDE providers. Messages given to
 * Write(ILogMessage) are queued and later handed to every provider on that thread. The level
 * helpers and Write(string, level) deliver through the same handler at once, on the caller's
 * thread. One lock on the provider list guards both adding and delivery, and every failure while
 * logging is swallowed so that no logging call throws.
 */
using System.Collections.Generic;
using System.Threading;
using System.Collections;

namespace PortalBuilder.Base.Baseservices
{
    /// <summary>
    /// Handle loging
    /// </summary>
    public class LogService : AbstractService, ILogService
    {
        private CQueuer<ILogMessage> m_MsgQueue;
        private ArrayList m_LogProviders = new ArrayList();
        public LogService()
            : base()
        { 
        }
        #region IBaseService Members
        public override void InitilizeService(ConfigCollection config)
        {
            // The base class runs before the guard, so a repeated call still reaches it but
            // neither starts a second queue nor registers the default providers twice.
            base.InitilizeService(config); 
            
            if (m_IsInitalized)
                return;

            m_IsInitalized = true;
            
            m_MsgQueue = new CQueuer<ILogMessage>(System.Threading.ThreadPriority.Lowest, "LOG_THREAD");
            m_MsgQueue.OnQue += new QueuerEventHandler<ILogMessage>(m_MsgQueue_OnQue);
            m_MsgQueue.Start();
            
            // Register Buildes default Provider
            AddLogProvider(new LogTextProvider());
            AddLogProvider(new LogVSIDEProvider());

            m_IsInitalized = true;
        }

        public override void UnloadService()
        {
            m_MsgQueue.Stop();

            while (m_LogProviders.Count > 0) 
            {
                try
                {
                    ILogProvider logProvider = (ILogProvider)m_LogProviders[0];
                    // The provider is removed before Close is called, so a Close that throws still
                    // shrinks the list and the loop always ends.
                    m_LogProviders.Remove(logProvider);
                    logProvider.Close();
                }
                catch
                {
                }
            }

            base.UnloadService();
        }
        #endregion
        #region ILogService Members

        public void Info(string msg)
        {
            this.Write(msg, LogLevelEnum.Info);
        }

        public void Debug(string msg)
        {
            this.Write(msg, LogLevelEnum.Debug);
        }

        public void Warning(string msg)
        {
            this.Write(msg, LogLevelEnum.Warning);
        }

        public void Fatal(string msg)
        {
            this.Write(msg, LogLevelEnum.Fatal);
        }

        public void Error(string msg)
        {
            this.Write(msg, LogLevelEnum.Error);
        }
        public void Write(string msg, LogLevelEnum logLevel)
        {
            try
            {
                ILogMessage logMsg = new CLogMessage(logLevel,msg);
                // Calls the handler directly instead of queueing, so the message reaches every
                // provider before Write returns.
                m_MsgQueue_OnQue(m_MsgQueue, logMsg);
            }
            catch { }
        }
        public void Write(ILogMessage iLogMessage)
        {
            try
            {
                // Queued messages reach the providers later, on the queue thread; if the service
                // was never initialized the queue is null and the call does nothing.
                m_MsgQueue.AddQue(iLogMessage);
            }
            catch { }
        }
        public void AddLogProvider(ILogProvider iLogProvider)
        {
            try
            {
                if (iLogProvider != null)
                {
                    // A provider whose Initialize throws is not added, because the exception skips
                    // the Add and is swallowed.
                    if (!iLogProvider.IsInitialize)
                    {
                        iLogProvider.Initialize();
                    }
                    lock (m_LogProviders)
                    {
                        m_LogProviders.Add(iLogProvider);
                    }
                }
            }
            catch { }
        }
        #endregion
        void m_MsgQueue_OnQue(CQueuer<ILogMessage> sender, ILogMessage queueObj)
        {
            try
            { 
                if (queueObj != null)
                {
                    // The list is enumerated inside the lock, so a provider added meanwhile waits.
                    lock (m_LogProviders)
                    {
                        foreach (ILogProvider logProvider in m_LogProviders)
                        {
                            try
                            {
                                // Each provider has its own try, so one failing provider does not
                                // stop delivery to the rest.
                                logProvider.Add(queueObj);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch{ }
        }
    }
}
