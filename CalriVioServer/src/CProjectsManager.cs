/*
 * Keeps a schedule of presentation packages in the configured folder and tells its listener which
 * one to show. Open loads the configuration, prepares a Temp working folder, may change the screen
 * resolution and scans existing packages on a separate thread. It then watches the folder: each
 * finished .zip copy is queued, unpacked on the queue thread and added to m_DataPages, while any
 * deletion arms a restart. A 60-second timer calls CheckForPageChange. That check either rebuilds
 * everything after a deletion or, once the current page has ended, replaces it with the unexpired
 * entry whose start time is nearest to now. Each change rewrites times.txt, and each selection is
 * announced through PresentationChanged with the model's file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Timers;
using CalriVio.Model;
using CalriVio.Server.Utils;
using CalriVio.Server.Config;
using CalriVio.ZipLib;
using Resolution;

namespace CalriVio.Server
{
    public class CProjectsManager: IDisposable
    {
        #region Constants
        private const string TIMES_FILE = "times.txt";
        #endregion

        #region Private Fields
        /// <summary>
        /// Written by the start-up scan, the queue thread and the timer thread; every access in
        /// this class takes a lock on the list itself.
        /// </summary>
        private List<PageData> m_DataPages = new List<PageData>();
        private PageData m_CurrentPageData;
        private CISServerConfig m_Config = new CISServerConfig();
        private string m_WorkingFolder = string.Empty;
        /// <summary>
        /// Page-check timer with a 60-second interval. Elapsed runs on a thread-pool thread and
        /// repeats until the timer is stopped.
        /// </summary>
        private System.Timers.Timer m_Timer = new System.Timers.Timer(60000);
        /// <summary>
        /// Restarted on each deletion, so it elapses once, 15 seconds after the last deletion of a
        /// burst. It only sets m_NeedsRestart, which the next page check acts on.
        /// </summary>
        private System.Timers.Timer m_RestartTimer = new System.Timers.Timer(15000);
        private ExtendedFileSystemWatcher m_FileWatch;
        private CQueuer m_Que;
        private bool m_NeedsRestart = false;
        #endregion

        #region Events
        public event PresentationChangeHandler PresentationChanged;
        #endregion

        #region Constructors

        /// <summary>
        /// Primary-screen size taken at construction, before Open can change the resolution, so
        /// Close can put it back.
        /// </summary>
        int m_StartHeight;
        int m_StartWidth;

        public CProjectsManager()
        {
            Screen CurrentScreen = Screen.PrimaryScreen;
            m_StartHeight = CurrentScreen.Bounds.Height;
            m_StartWidth = CurrentScreen.Bounds.Width;
        }
        #endregion

        #region Destructor
        ~CProjectsManager()
        {
            Close();
            Dispose();
        }
        #endregion

        #region Open/Close
        /// <summary>
        /// All set-up runs in one try, so a failure logs and skips the remaining steps while the
        /// finally block still starts the page timer. If the folder is missing, for example, no
        /// queue or watcher is created, and each tick returns early because no page is current.
        /// </summary>
        public void Open()
        {
            try
            {
                #region Load server configuration
                m_Config = CISServerConfig.Load();
                if (m_Config.Folder == string.Empty || !Directory.Exists(m_Config.Folder))
                    throw new Exception(string.Format("Invalid server configuration! Directory {0} doesn't exist.", m_Config.Folder));
                #endregion

                #region Create the server temp folder
                // Holds one unpacked subfolder per package. The watcher does not include
                // subdirectories by default, so unpacking here raises no events for it.
                m_WorkingFolder = Path.Combine(m_Config.Folder, "Temp");
                if (!Directory.Exists(m_WorkingFolder))
                    Directory.CreateDirectory(m_WorkingFolder);
                #endregion

                #region Change resolution if needed
                if (m_Config.ChangeResolution)
                {
                    // Constructed with the configured size and not kept; Close constructs another
                    // with the size saved at construction.
                    new CResolution(m_Config.HorisontalRes, m_Config.VerticalRes);
                }
                #endregion

                #region Perform OnStart
                /* Start the onstart in its own thread 
                 * so that the wachter shouldn't be interrupted
                 * from its actual task.*/
                System.Threading.Thread OnStartThread = new System.Threading.Thread(this.OnStart);
                // The scan runs alongside the rest of Open. It can add pages and announce one,
                // after a five-second pause, while the queue, watcher and timers are still being
                // wired.
                OnStartThread.Start();
                #endregion

                #region Initialize the queer
                m_Que = new CQueuer();
                m_Que.OnQue += new QueuerEventHandler(Que_OnQue);
                m_Que.Start();
                #endregion

                #region Set the file system watcher
                m_FileWatch = new ExtendedFileSystemWatcher(m_Config.Folder);
                m_FileWatch.EnableRaisingEvents = true;
                m_FileWatch.OnFileCopied += new ExtendedFileSystemWatcherHandler(FileWatch_OnFileCopied);
                // The plain Deleted event covers every file in the folder, not just .zip files, so
                // any removal arms the restart timer.
                m_FileWatch.Deleted += new FileSystemEventHandler(FileWatch_Deleted);
                #endregion

                #region Set timer
                m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                m_RestartTimer.Elapsed += new ElapsedEventHandler(RestartTimer_Elapsed);
                #endregion
            }
            catch (Exception E)
            {
                LogError(string.Format("On Start error. Reported error is: {0}", E.ToString()));
            }
            finally
            {
                m_Timer.Start();
            }

        }
        /// <summary>
        /// Stops and releases the queue, watcher and page timer, and deletes the working folder
        /// with every unpacked package. It then restores the starting resolution if it was changed.
        /// Errors are logged, and a failure skips the remaining steps.
        /// </summary>
        public void Close()
        {
            try
            {
                #region Destroy the queer
                if (m_Que != null)
                {
                    m_Que.Stop();
                    m_Que.OnQue -= new QueuerEventHandler(Que_OnQue);
                }
                m_Que = null;
                #endregion

                #region Destroy FileWatch
                if (m_FileWatch != null)
                {
                    m_FileWatch.EnableRaisingEvents = false;
                    m_FileWatch.OnFileCopied -= new ExtendedFileSystemWatcherHandler(FileWatch_OnFileCopied);
                    m_FileWatch.Dispose();
                }
                m_FileWatch = null;
                #endregion

                #region Destroy timer
                if (m_Timer != null)
                {
                    m_Timer.Stop();
                    m_Timer.Dispose();
                    m_Timer = null;
                }
                #endregion

                #region Destroy the working temp folder
                if (Directory.Exists(m_WorkingFolder))
                    Directory.Delete(m_WorkingFolder, true);
               
                #endregion

                if (m_Config.ChangeResolution)
                {
                    new CResolution(m_StartWidth, m_StartHeight);
                }
            }
            catch (Exception E)
            {
                LogError(string.Format("Failed to close server. Reported error is: {0}", E.ToString()));
            }
        }
        #endregion

        #region File Watch and que
        /// <summary>
        /// Called on a thread-pool thread once the copy has finished. Path.GetExtension keeps the
        /// case, so "Show.zip" is queued but "Show.ZIP" is not.
        /// </summary>
        private void FileWatch_OnFileCopied(object sender, ExtendedFileSystemWatcherEventArgs args)
        {
            if (Path.GetExtension(args.FileName) == ".zip")
            {
                m_Que.AddQue(args.FileName);
            }
        }
        /// <summary>
        /// Runs on the queue's worker thread for each finished package. A package still running is
        /// recorded, and it is announced at once only if no page is current; an expired one may be
        /// deleted. The loaded model is then released and the times file rewritten. If a page is
        /// current, the page timer is started.
        /// </summary>
        private void Que_OnQue(object source, QueuerEventArgs args)
        {
            try
            {
                IInfoPage Page = (IInfoPage)ProcessPackage(args.Que.ToString());
                if (Page != null)
                {
                    // A package whose end time equals now counts as expired here.
                    if (Page.EndTime > DateTime.Now)
                    {
                        PageData NewPage = new PageData();
                        NewPage.FileName = Page.ModelFileName;
                        NewPage.StartTime = Page.StartTime;
                        NewPage.EndTime = Page.EndTime;
                        NewPage.ModelName = Page.ModelName;
                        lock (m_DataPages) m_DataPages.Add(NewPage);
                        // Announced only when nothing is current, so a new package never
                        // interrupts one already playing. SetNextPage weighs it when the current
                        // page ends.
                        if (m_CurrentPageData == null)
                        {
                            if (PresentationChanged != null)
                                PresentationChanged(this, new ProjectsManagerEventArgs(Page.ModelFileName));
                            m_CurrentPageData = NewPage;
                        }
                    }
                    else
                    {
                        if (m_Config.DeleteOutdatedPresentations)
                        {
                            String Path = args.Que.ToString();
                            if (File.Exists(Path))
                                File.Delete(Path);
                        }
                    }
                    // Only its file name is kept, so the loaded page is let go.
                    ClosePage(Page);
                }

            }
            catch (Exception E)
            {
                LogError(string.Format("Failed to add {0} to the list. Reported error is: {1}", args.Que.ToString(), E.Message));
            }
            finally
            {
                UpdateTimesList();
                if (m_CurrentPageData != null)
                {
                    m_Timer.Start();
                }

            }
        }

        /// <summary>
        /// Stop then Start resets the 15-second countdown, so a burst of deletions leads to one
        /// restart.
        /// </summary>
        private void FileWatch_Deleted(object sender, FileSystemEventArgs e)
        {
            m_RestartTimer.Stop();
            m_RestartTimer.Start();
        }
        /// <summary>
        /// Stopping here makes the timer fire once per burst; the restart itself waits for the next
        /// page check.
        /// </summary>
        private void RestartTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_NeedsRestart = true;
            m_RestartTimer.Stop();
        }
        #endregion

        #region Private methods
        delegate void ClosePageDelegate(IInfoPage Page);
        private void ClosePage(IInfoPage Page)
        {
            if ((Page as Control).InvokeRequired)
            {
                (Page as Control).BeginInvoke(new ClosePageDelegate(ClosePage), new Object[1] { Page });
                return;
            }
            if (Page != null)
            {
                Page.Stop();
                Page.Close();
                (Page as Control).Dispose();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Unpacks into Temp under the package's name without extension, reusing that folder if
        /// present, so "Show.zip" goes to Temp\Show. It then loads the first file
        /// Directory.GetFiles returns whose name ends in "ispg". Any failure is logged and yields
        /// null, as does a package with no such file.
        /// </summary>
        public IInfoBaseModel ProcessPackage(string FileName)
        {
            IInfoBaseModel Model = null;
            try
            {
                string WorkingFolder = Path.Combine(m_WorkingFolder, Path.GetFileNameWithoutExtension(FileName));
                if (!Directory.Exists(WorkingFolder))
                    Directory.CreateDirectory(WorkingFolder);

                ZipUtil.UnZipFiles(FileName, WorkingFolder, null, false, null);
                String[] Content = Directory.GetFiles(WorkingFolder, "*ispg");
                if (Content.Length > 0)
                {
                    Model = CInfoBaseModel.Load(Content[0]);
                }
            }
            catch (Exception E)
            {
                LogError(string.Format("Failed unpacking the file. Reported error is: {0}", E.ToString()));
            }
            return Model;
        }
        public IInfoBaseModel LoadPage(string FileName)
        {
            return CInfoBaseModel.Load(FileName);
        }
        #endregion

        #region Private Methods
        private void LogError(string msg)
        {
            EventLog.WriteEntry(this.ToString(), msg, EventLogEntryType.Error);
        }
        /// <summary>
        /// Rebuilds the schedule from every .zip already in the folder. Each is unpacked; expired
        /// ones are dropped and, if configured, deleted, and the rest are listed. The current page
        /// becomes the one whose start time is nearest to now in either direction, with a later
        /// file winning ties. At 12:00, starts of 11:00 and 14:00 are 1 and 2 hours away, so 11:00
        /// is chosen. The times file is then written and the choice announced after five seconds.
        /// </summary>
        private void OnStart()
        {
            try
            {
                #region Check if directory exist
                if (!Directory.Exists(m_Config.Folder))
                    return;
                #endregion

                #region Get files
                string[] Files = Directory.GetFiles(m_Config.Folder, "*.zip");
                m_CurrentPageData = null;
                foreach (string F in Files)
                {
                    IInfoPage Page = (IInfoPage)ProcessPackage(F);
                    if (Page != null)
                    {

                        // Unlike in the queue handler, a page ending exactly now is kept here.
                        if (Page.EndTime < DateTime.Now)
                        {
                            if (m_Config.DeleteOutdatedPresentations)
                            {
                                // Raising is switched off around the delete so it does not reach
                                // FileWatch_Deleted. During the first scan the watcher may not
                                // exist yet.
                                if (m_FileWatch != null)
                                {
                                    m_FileWatch.EnableRaisingEvents = false;
                                }
                                if (File.Exists(F))
                                {
                                    File.Delete(F);
                                }
                                if (m_FileWatch != null)
                                {
                                    m_FileWatch.EnableRaisingEvents = true;
                                }
                            }
                            Page.Close();
                            (Page as Control).Dispose();
                            Page = null;
                            continue;
                        }

                        PageData CurrentPage = new PageData();

                        CurrentPage.FileName = Page.ModelFileName;
                        CurrentPage.StartTime = Page.StartTime;
                        CurrentPage.EndTime = Page.EndTime;
                        CurrentPage.ModelName = Page.ModelName;
                        lock (m_DataPages) m_DataPages.Add(CurrentPage);

                        TimeSpan ts = DateTime.Now.Subtract(Page.StartTime);

                        if (m_CurrentPageData != null)
                        {
                            TimeSpan tt = DateTime.Now.Subtract(m_CurrentPageData.StartTime);
                            if (Math.Abs(ts.TotalHours) <= Math.Abs(tt.TotalHours))
                            {
                                m_CurrentPageData = CurrentPage;
                            }
                        }
                        else
                        {
                            m_CurrentPageData = CurrentPage;
                        }
                        if (Page != null)
                        {
                            Page.Close();
                            (Page as Control).Dispose();
                            Page = null;
                        }
                    }
                }
                #endregion

                #region Update times list

                UpdateTimesList();

                #endregion

                #region Call Presentation change event
                if (m_CurrentPageData != null)
                {
                    System.Threading.Thread.Sleep(5000);

                    if (PresentationChanged != null)
                        PresentationChanged(this, new ProjectsManagerEventArgs(m_CurrentPageData.FileName));
                }
                #endregion
            }
            catch (Exception E)
            {
                LogError(string.Format("OnStart failed. Reported error is: {0}", E.ToString()));
            }
        }

        /// <summary>
        /// Overwrites times.txt in the configured folder with one "ModelName,StartTime,EndTime"
        /// line per entry, in list order, with dates in the current culture's default format. The
        /// writer is created before the try, so failing to open the file throws to the caller
        /// instead of being logged.
        /// </summary>
        private void UpdateTimesList()
        {
            StreamWriter sw = new StreamWriter(Path.Combine(m_Config.Folder, TIMES_FILE), false);
            try
            {
                #region Update times list
                // The start-up scan, the queue and the timer change the list on their own threads.
                lock (m_DataPages)
                foreach (PageData PD in m_DataPages)
                    sw.WriteLine(string.Format("{0},{1},{2}", PD.ModelName, PD.StartTime, PD.EndTime));
                #endregion
            }
            catch (Exception E)
            {
                LogError(string.Format("Failed to save times list. Reported error is: {0}", E.ToString()));
            }
            finally
            {
                if (sw != null)
                    sw.Close();
                sw = null;
            }
        }

        /// <summary>
        /// Does nothing while no page is current, so a pending restart also waits for one. A
        /// flagged restart rebuilds the schedule; otherwise an ended current page is removed and
        /// replaced by SetNextPage's choice, which is announced. If nothing is left,
        /// m_CurrentPageData stays null and no event is raised. The times file is rewritten either
        /// way.
        /// </summary>
        private void CheckForPageChange()
        {

            try
            {
                if (m_CurrentPageData == null) return;
                if (m_NeedsRestart)
                {
                    OnRestart();
                    m_NeedsRestart = false;
                }
                else if (m_CurrentPageData.EndTime < DateTime.Now)
                {
                    lock (m_DataPages)
                        if (m_DataPages.Contains(m_CurrentPageData))
                            m_DataPages.Remove(m_CurrentPageData);

                    m_CurrentPageData = null;
                    SetNextPage();
                    if (m_CurrentPageData != null)
                        if (PresentationChanged != null)
                        {
                            PresentationChanged(this, new ProjectsManagerEventArgs(m_CurrentPageData.FileName));
                        }
                }


            }
            catch (Exception E)
            {
                LogError(string.Format("Check for page change. Reported error is: {0}", E.ToString()));
            }
            finally
            {
                UpdateTimesList();
            }
        }

        /// <summary>
        /// Runs on the timer thread. It clears the list, stops the timer and queue, deletes the
        /// unpacked files, announces an empty name so the engine clears the screen, and reruns the
        /// start-up scan here. The finally block restarts the queue, recreates the working folder,
        /// re-enables the watcher and restarts the timer if a page was chosen.
        /// </summary>
        private void OnRestart()
        {

            m_FileWatch.EnableRaisingEvents = false;
            try
            {
                lock (m_DataPages) m_DataPages.Clear();

                if (m_Timer != null)
                    m_Timer.Stop();
                if (m_Que != null)
                    m_Que.Stop();
                if (Directory.Exists(m_WorkingFolder))
                    Directory.Delete(m_WorkingFolder, true);
                if (PresentationChanged != null)
                    PresentationChanged(this, new ProjectsManagerEventArgs(string.Empty));
                OnStart();
            }
            catch (Exception E)
            {
                LogError(E.ToString());
            }
            finally
            {
                // Stop cleared the queue's thread, so Start creates a new worker.
                m_Que.Start();
                // Needed when the scan found no package, since otherwise unpacking is what
                // recreates the folder.
                if (!Directory.Exists(m_WorkingFolder))
                    Directory.CreateDirectory(m_WorkingFolder);
                m_FileWatch.EnableRaisingEvents = true;
                if (m_CurrentPageData != null)
                {
                    m_Timer.Start();
                }

            }
        }
        /// <summary>
        /// Expects m_CurrentPageData to be null, as CheckForPageChange sets it, so the choice
        /// depends only on distance. Expired entries are skipped, and the entry whose start is
        /// nearest to now in either direction wins, with later entries winning ties. At 12:00, with
        /// entries starting 09:00 (ending 13:00) and 12:30, the distances are 3 and 0.5 hours, so
        /// the 12:30 entry is chosen before it starts.
        /// </summary>
        private void SetNextPage()
        {
            lock (m_DataPages)
            for (int i = 0; i < m_DataPages.Count; i++)
            {
                PageData PD = m_DataPages[i];

                if (PD.EndTime < DateTime.Now) continue;

                TimeSpan ts = DateTime.Now.Subtract(PD.StartTime);

                if (m_CurrentPageData != null)
                {
                    TimeSpan tt = DateTime.Now.Subtract(m_CurrentPageData.StartTime);
                    if (Math.Abs(ts.TotalHours) <= Math.Abs(tt.TotalHours))
                    {
                        m_CurrentPageData = PD;
                    }
                }
                else
                {
                    m_CurrentPageData = PD;
                }
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Stops the queue and watcher and empties the list. It leaves the timers, working folder
        /// and resolution alone, which is why the engine calls Close first.
        /// </summary>
        public void Dispose()
        {
            if (m_Que != null)
            {
                m_Que.Stop();
                m_Que.OnQue -= new QueuerEventHandler(Que_OnQue);
            }
            m_Que = null;

            if (m_FileWatch != null)
            {
                m_FileWatch.EnableRaisingEvents = false;
                m_FileWatch.Dispose();
            }
            m_FileWatch = null;

            lock (m_DataPages) m_DataPages.Clear();
        }

        #endregion

        #region Timer Elapsed
        delegate void CheckForPageChangeDelegate();
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            CheckForPageChange();
        }
        #endregion


    }
    /// <summary>
    /// Carries the model file name to show, or an empty string when the screen should be cleared.
    /// </summary>
    public class ProjectsManagerEventArgs : EventArgs
    {
        #region Private Fields
        private string m_FileName;
        #endregion

        #region Public Properties
        public string FileName
        {
            get
            {
                return m_FileName;
            }
        }
        #endregion
        #region Constructors
        public ProjectsManagerEventArgs(string FileName)
        {
            m_FileName = FileName;
        }
        #endregion
    }
}
