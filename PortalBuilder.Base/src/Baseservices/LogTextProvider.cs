/*
 * Writes log messages as text blocks to a file and flushes after every message. Initialize creates
 * the file and writes a start message; Close writes an end message and then closes the writer.
 */
using System;
using System.IO;

namespace PortalBuilder.Base.Baseservices
{
    /// <summary>
    /// Log to text file
    /// </summary>
    public class LogTextProvider : AbstractLogProvider
    {
        private TextWriter m_Writer;
        private string m_LogFile = "oXLog.txt";
        public LogTextProvider()
            : base()
        { 
        }

        #region ILogProvider Members

        public override void Initialize()
        {
            m_IsInitialize = true;
            m_LogLevel = LogLevelEnum.All;
            m_Name = "Text Log";
            // Open file stream
            m_Writer = new StreamWriter(Path.Combine(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory), m_LogFile), false);
            CLogMessage log = new CLogMessage(LogLevelEnum.Info,"Start loggin...");
            this.Add(log);
        }

        public override void Add(ILogMessage iLogMessage)
        {
            try
            {
                if (!this.CheckLevel(iLogMessage.LogType))
                    return;

                string msg = string.Format("\nDate: {0}\nApplication: {1}\nType: {2}\nMessage: {3}\n",
                   iLogMessage.DateTime, iLogMessage.Application, iLogMessage.LogType, iLogMessage.Message);

                m_Writer.WriteLine(msg);
                // Flushing after each message keeps the file current even if the process ends
                // without Close.
                m_Writer.Flush();
            }
            catch { }

        }

        public override void Close()
        {
            CLogMessage log = new CLogMessage(LogLevelEnum.Info, "End loggin...");
            this.Add(log);
            try
            {              
                m_Writer.Flush();
                m_Writer.Close();
                m_Writer.Dispose();
                // After Close the writer is null, so later Add calls fail inside their try and
                // write nothing.
                m_Writer = null;
            }
            catch { }
        }

        #endregion
    }
}
