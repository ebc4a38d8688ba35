/*
 * Connects the projects manager's schedule to the full-screen form. The constructor builds the
 * form and the manager, subscribes to both, then opens the manager, which later raises
 * presentation changes from its own worker threads. Each change disposes the player on screen,
 * pauses, and calls SetPage. SetPage moves onto the form's thread, loads the named model into a
 * new ucPage player and starts it on the form. The form's PresentationClosed is passed on as
 * EngineFinnished, and start-up or page-change failures go to the event log instead of being
 * thrown.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace CalriVio.Server
{
    #region CCalriVioEngine
    /// <summary>
    /// Main class which handles all inside traffic
    /// </summary>
    public class CCalriVioEngine : IDisposable
    {
        #region Private fields
        private frmFullScreen m_FullScreenForm;
        private CProjectsManager m_ProjectsManager;
        /// <summary>
        /// Only SetPage assigns a player here, and it is always a ucPage, which is why
        /// DisposeCurrentPage can cast it to Control and to ucPage.
        /// </summary>
        private Model.IInfoPage m_CurrentPage;
        #endregion

        #region Public events
        public event EventHandler EngineFinnished;
        #endregion

        #region Constructor
        /// <summary>
        /// Default CCalriVioEngine constructor
        /// </summary>
        public CCalriVioEngine()
        {
            // Exceptions are logged and swallowed, so construction never throws. A field not yet
            // assigned stays null, and FullScreenForm then returns null.
            try
            {
                // Forms and default values
                m_FullScreenForm = new frmFullScreen();
                m_FullScreenForm.FormClosing += new FormClosingEventHandler(FullScreenForm_FormClosing);
                m_FullScreenForm.PresentationClosed += new EventHandler(FullScreenForm_PresentationClosed);

                // ProjectsManager
                m_ProjectsManager = new CProjectsManager();
                m_ProjectsManager.PresentationChanged += new PresentationChangeHandler(m_ProjectsManager_PresentationChanged);
                // Open is called only after the handler is attached, because it starts a scan
                // thread that can raise PresentationChanged.
                m_ProjectsManager.Open();
            }
            catch (Exception E)
            {
                LogError(string.Format("Failed to start zalmeDor CalriVio Server. Reported error is: {0}", E.Message));
            }
        }
        #endregion

        #region Public Properties
        public Form FullScreenForm
        {
            get
            {
                return m_FullScreenForm;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// The form goes first. The manager's handler is detached before Close and Dispose, so no
        /// further change reaches this engine during shutdown.
        /// </summary>
        public void Dispose()
        {
            DisposeMainForm();
            if (m_ProjectsManager != null)
            {
                m_ProjectsManager.PresentationChanged -= new PresentationChangeHandler(m_ProjectsManager_PresentationChanged);
                m_ProjectsManager.Close();
                m_ProjectsManager.Dispose();
                m_ProjectsManager = null;
            }
        }
        #endregion

        #region Disposal
        delegate void DisposeFormDelegate();
        private void DisposeMainForm()
        {
            if (m_FullScreenForm == null)
                return;
            // Off the form's thread the call is posted back with BeginInvoke and this method
            // returns at once, so the form can still exist after the return.
            if (m_FullScreenForm.InvokeRequired)
            {
                m_FullScreenForm.BeginInvoke(new DisposeFormDelegate(this.DisposeMainForm));
                return;
            }
            m_FullScreenForm.FormClosing -= new FormClosingEventHandler(FullScreenForm_FormClosing);
            m_FullScreenForm.Dispose();
            m_FullScreenForm = null;
        }
        private void DisposeCurrentPage()
        {
            if (m_CurrentPage == null)
                return;

            if ((m_CurrentPage as Control).InvokeRequired)
            {
                (m_CurrentPage as Control).BeginInvoke(new DisposeFormDelegate(this.DisposeCurrentPage));
                return;
            }
            if (m_CurrentPage != null)
            {
                m_CurrentPage.Stop();
                m_CurrentPage.Close();
                System.Threading.Thread.Sleep(500);
                (m_CurrentPage as Page.ucPage).Dispose();
                m_CurrentPage = null;
            }
        }
        
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs on the manager's thread: the start-up scan, the queue worker or the timer. An empty
        /// FileName, sent when the manager restarts, only clears the screen, because SetPage
        /// returns before loading anything.
        /// </summary>
        private void m_ProjectsManager_PresentationChanged(object sender, ProjectsManagerEventArgs args)
        {
            try
            {
                DisposeCurrentPage();
                System.Threading.Thread.Sleep(500);
                SetPage(args.FileName);

            }
            catch (Exception E)
            {
                LogError(string.Format("Failed to set presentation {0} to the server. Reported error is: {1}", args.FileName, E.ToString()));
            }
        }
        private void FullScreenForm_PresentationClosed(object sender, EventArgs e)
        {
            if (EngineFinnished != null)
                EngineFinnished(this, EventArgs.Empty);
        }
        private void FullScreenForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_CurrentPage != null)
                m_CurrentPage.Stop();
        }


        #endregion

        #region Delegates
        delegate void SetPageDelegate(string FileName);
        /// <summary>
        /// The model is loaded, handed to a new ucPage, initialised, placed on the form and started
        /// before it becomes m_CurrentPage. The loaded model itself is then stopped, closed and
        /// disposed, and only the player stays.
        /// </summary>
        private void SetPage(string FileName)
        {
            if (m_FullScreenForm.InvokeRequired)
            {
                m_FullScreenForm.BeginInvoke(new SetPageDelegate(this.SetPage), new Object[1] { FileName });
                return;
            }
            
            // A page set by an earlier change that raced this one is stopped and disposed first.
            DisposeCurrentPage();
            if (FileName == string.Empty)
                return;
            // The model must implement IInfoPage and be a Control. Otherwise the cast here, or the
            // Dispose below, throws on the form's thread.
            Model.IInfoPage LoadedPage = (Model.IInfoPage)m_ProjectsManager.LoadPage(FileName);
            Page.ucPage PagePlayer = new Page.ucPage();
            PagePlayer.SetPage(LoadedPage);
            PagePlayer.Init();
            // Binds to the form's ucPage overload, which sizes the window from the page's face
            // rectangle and adds the player.
            m_FullScreenForm.SetPage(PagePlayer);
            PagePlayer.Start();
            m_CurrentPage = PagePlayer;
            LoadedPage.Stop();
            LoadedPage.Close();
            (LoadedPage as Control).Dispose();
            LoadedPage = null;
        
        }
        #endregion

        #region Private Methods
        private void LogError(string msg)
        {
            EventLog.WriteEntry(this.ToString(), msg, EventLogEntryType.Error);
        }
        #endregion


    }
    #endregion
}
