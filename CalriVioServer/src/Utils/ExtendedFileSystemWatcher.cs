/*
 * A FileSystemWatcher that reports a created file only after the file can be opened for writing.
 * Each Created path is queued on a private CQueuer, whose single worker waits on files one after
 * another. When a file opens, the worker raises OnFileCopied through BeginInvoke, so handlers run
 * on thread-pool threads. Every constructor starts the queue at once. Disposal and finalisation
 * clear the queue field before stopping it, which makes a wait in progress give up.
 */
using System;
using System.IO;

namespace CalriVio.Server.Utils
{
    public delegate void ExtendedFileSystemWatcherHandler(object sender,ExtendedFileSystemWatcherEventArgs args);

    public class ExtendedFileSystemWatcherEventArgs : EventArgs
    {
        #region Private Fields
        private string m_FileName = string.Empty;
        #endregion

        #region Constructors
        public ExtendedFileSystemWatcherEventArgs(string FileName)
        {
            m_FileName = FileName;
        }
        #endregion

        #region Public Properties
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;
            }
        }
        #endregion
    }

    public class ExtendedFileSystemWatcher : FileSystemWatcher
    {
        #region Private fields
        private CQueuer m_Que = new CQueuer();
        /// <summary>
        /// Measured in seconds, so the default lets one file be awaited for 30 minutes while later
        /// files queue behind it.
        /// </summary>
        private int m_WaitForCopyTimeout = 1800;

        #endregion

        #region Events
        public event ExtendedFileSystemWatcherHandler OnFileCopied;
        #endregion

        #region Constructors
        public ExtendedFileSystemWatcher() : base()
        {
            Initialize();
        }
        public ExtendedFileSystemWatcher(string Path)
            : base(Path)
        {
            Initialize();
        }
        public ExtendedFileSystemWatcher(string Path, string Filter)
            : base(Path, Filter)
        {
            Initialize();
        }
        #endregion

        #region Destructor
        ~ExtendedFileSystemWatcher()
        {
            CQueuer Que = m_Que;
            if (Que != null)
            {
                // Cleared first, so a file still awaited is given up and Stop need not wait for it.
                m_Que = null;
                Que.Stop();
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Base disposal first stops the watcher's events; Stop then joins the queue worker.
            base.Dispose(disposing);
            CQueuer Que = m_Que;
            if (Que != null)
            {
                // Cleared first, so a file still awaited is given up and Stop need not wait for it.
                m_Que = null;
                Que.Stop();
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Only the path is queued, so the watcher's thread is not held while the copy is awaited.
        /// </summary>
        private void ExtendedFileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Created)
            {
                if (e.FullPath != string.Empty)
                    m_Que.AddQue(e.FullPath);
            }
        }
        private void m_Que_OnQue(object source, QueuerEventArgs args)
        {
            WaitForFileToBeCopied(args.Que.ToString());
        }
        #endregion

        #region Private methods
        private void Initialize()
        {
            m_Que.OnQue += new QueuerEventHandler(m_Que_OnQue);
            m_Que.Start();
            Created += new FileSystemEventHandler(ExtendedFileSystemWatcher_Created);
        }
        /// <summary>
        /// Polls every 20 ms until the file opens. On timeout, disposal or error no event is raised.
        /// </summary>
        private void WaitForFileToBeCopied(string FileName)
        {
            bool bCopied = true;
            try
            {
                DateTime StartTime = DateTime.Now;
                do
                {
                    System.Threading.Thread.Sleep(20);
                    TimeSpan TS = DateTime.Now.Subtract(StartTime);
                    // Both values are read on each poll. Changing WaitForCopyTimeOut therefore
                    // affects a wait already running, and a null m_Que ends it within about 20 ms.
                    if (TS.TotalSeconds > WaitForCopyTimeOut || m_Que == null)
                    {
                        bCopied = false;
                        break;
                    }
                }
                while (!CanOpenFile(FileName));
            }
            catch
            {
                bCopied = false;
            }
            // Each handler is called on its own, since only a single-target delegate runs
            // asynchronously.
            if (bCopied)
                if (OnFileCopied != null)
                    foreach (ExtendedFileSystemWatcherHandler Handler in OnFileCopied.GetInvocationList())
                        Handler.BeginInvoke(this, new ExtendedFileSystemWatcherEventArgs(FileName), null, null);
        }
        /// <summary>
        /// Opens the existing file for writing and closes it again. Any failure, such as the file
        /// still being locked or missing, counts as not yet copied, so a file deleted before it
        /// opens is polled until the timeout.
        /// </summary>
        private bool CanOpenFile(string FileName)
        {
            FileStream TempStream = null;
            bool bSuccess = true;
            try
            {
                TempStream = new FileStream(FileName, FileMode.Open, FileAccess.Write);
            }
            catch (System.Exception)
            {
                bSuccess = false;
            }
            finally
            {
                if (TempStream != null)
                {
                    TempStream.Close();
                    TempStream = null;
                }
            }
            return bSuccess;
        }
        #endregion

        #region Public Properties
        public int WaitForCopyTimeOut
        {
            get
            {
                return m_WaitForCopyTimeout;
            }
            set
            {
                m_WaitForCopyTimeout = value;
            }
        }
        #endregion
    }
}
