/*
 * Borderless full-screen window that hosts a presentation player. The constructor passes the
 * window to formState.Maximize, which formState.Restore undoes on closing, and hides the cursor;
 * Escape closes the form. Pages arrive three ways. SetPage(ucPage) sizes the window to the page's
 * face rectangle; SetPage(Control) borrows a control from its parent, and RemoveControl gives it
 * back. AddPage swaps in a docked IInfoPage and shows an error page if that fails. Closing raises
 * PresentationClosed unless it is cancelled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CalriVio.Model;
using CalriVio.Default;
using CalriVio.Page;
using System.ComponentModel;
using System.Threading;
using Resolution;
using CalriVio.Server.Utils;

namespace CalriVio.Server
{
    #region frmFullScreen
	/// <summary>
	/// Main GUI form. Containts just whitedrop.
	/// </summary>
	public partial class frmFullScreen : System.Windows.Forms.Form
	{
        #region Private Fields
        private IInfoPage m_CurrentPage;
        #endregion
        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public frmFullScreen()
		{
			InitializeComponent();
            // Replaces the black background set in InitializeComponent.
            this.BackColor = Color.White;
			formState.Maximize(this);
			Cursor.Hide();
		}
        #endregion
        #region  Public methods
        /// <summary>
        /// Scales the page's face position and size from its design DPI to this screen's DPI and
        /// makes them the window bounds, truncated to whole pixels. A face at X 100, designed at 96
        /// DPI and shown on a 120 DPI screen, gives 1 + 100 × 120 / 96 = 126.
        /// </summary>
        public void SetPage(ucPage UC)
        {
            Graphics DC = this.CreateGraphics(); // Background bitmap graphics
            // Absolute coodinates on bitmap
            float X = 1 + UC.FacePosition.X * DC.DpiX / UC.GraphicsDPIx;
            float Y = 1 + UC.FacePosition.Y * DC.DpiY / UC.GraphicsDPIy;
            // Size of picture relative to DPI values
            float width = UC.FaceSize.Width * DC.DpiX / UC.GraphicsDPIx;
            float height = UC.FaceSize.Height * DC.DpiY / UC.GraphicsDPIy;
            DC.Dispose();
            this.SuspendLayout();
            this.SetBounds((int)X, (int)Y, (int)width, (int)height);
            // Earlier pages are not removed here. The engine disposes the previous player first,
            // and a disposed control leaves its parent's collection.
            this.Controls.Add(UC);
            this.ResumeLayout();
        }
        public void AddPage(IInfoPage IIP, String FileName)
        {
            try
            {
                this.SuspendLayout();
                // An error page left by an earlier failed load goes with the page it stood for.
                foreach (Control Old in new System.Collections.ArrayList(this.Controls))
                {
                    if (Old is ucErrorPage)
                    {
                        // Removing inside the loop is possible because it walks an ArrayList copy
                        // of Controls, not the live collection.
                        this.Controls.Remove(Old);
                        Old.Dispose();
                    }
                }
                if (m_CurrentPage != null)
                {
                    m_CurrentPage.Stop();
                    this.Controls.Remove(m_CurrentPage as Control);
                    (m_CurrentPage as Control).Dispose();
                    GC.Collect();
                }
                m_CurrentPage = IIP;

                // IIP must be a Control. Otherwise Page is null, the next line throws, and the
                // catch shows the error page instead.
                Control Page = m_CurrentPage as Control;
                Page.Text = FileName;
                // Add player to whitedrop
                this.Controls.Add(Page);
                Page.Dock = DockStyle.Fill;
                Page.Visible = true;
                this.ResumeLayout();
                m_CurrentPage.Play = true;
            }
            catch (Exception E)
            {
                ucErrorPage ErrorPage = new ucErrorPage(string.Format("Loading File : {0} Reported error is: {1}", FileName, E.ToString()));
                ErrorPage.Dock = DockStyle.Fill;
                this.Controls.Add(ErrorPage);
                ErrorPage.Visible = true;
                this.ResumeLayout();
            }
        }
        #endregion
        #region Preventing of making another instances if this already exist
        /// <summary>
        /// Does not call the base, so the Load event is never raised.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
        }

        #endregion
    #region CLR

    /// <summary>
    /// The current page, when it is the first control, is refilled and shown, then the base lays
    /// out the docked controls.
    /// </summary>
    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        if (this.Controls.Count > 0 && this.Controls[0] == m_CurrentPage as Control)
        {
            this.Controls[0].Dock = DockStyle.Fill;
            this.Controls[0].Visible = true;
        }
    }
	
    #endregion

		private System.ComponentModel.IContainer components;
		private System.Drawing.Point m_OldPosition=new System.Drawing.Point();
		private FormState formState=new FormState();
		private Control m_OldParent;
		private Control m_Control;
		/// <summary>
		/// Runs before the base raises FormClosing, so the borrowed control is released and a
		/// second passes before the engine's handler stops its page. PresentationClosed follows
		/// only when no handler cancelled.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			formState.Restore(this);
			RemoveControl();
			Thread.Sleep(1000);
			base.OnFormClosing(e);
			if (!e.Cancel)
			{
				Cursor.Show();
				if (PresentationClosed != null)
					PresentationClosed(this, EventArgs.Empty);
			}
		}
		private object m_Tag;
		/// <summary>
		/// Declared without override or new, so it hides Control.Tag. Code reading Tag through a
		/// Control or Form reference gets the base value.
		/// </summary>
		public object Tag {
			get { return m_Tag; }
			set { m_Tag = value; }
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			try {
				if( disposing && components != null ) {
					components.Dispose();
				}
				base.Dispose( disposing );
			} catch {
			}
		}
		private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // frmFullScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1360, 768);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "frmFullScreen";
            this.Text = "frmFullScreen";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmFullScreen_KeyUp);
            this.ResumeLayout(false);

		}


		/// <summary>
		/// Posts itself to the UI thread when needed. Otherwise it releases any earlier borrowed
		/// control, records ctrl's parent and location, and moves ctrl to (0,0) on this form.
		/// </summary>
		public void SetPage(Control ctrl) {
			try {
				if(InvokeRequired) {
					BeginInvoke(new SetPageDelegate(SetPage),new object[] {ctrl});
				} else {
				
					RemoveControl();
					m_OldParent=ctrl.Parent;
					m_Control=ctrl;
					m_OldPosition=ctrl.Location;
					if(m_OldParent!=null) 
						m_OldParent.Controls.Remove(ctrl);
					ctrl.Location=new Point(0,0);
					Controls.Add(ctrl);
				}
			} catch(Exception e) {
				LogError(e.ToString());
			}
		}
		public delegate void SetPageDelegate(Control ctrl);
		private delegate void RemoveControlDelegate();
		/// <summary>
		/// Off the UI thread it posts itself and returns with m_Control still set. A control with a
		/// parent goes back to its old place. One without a parent is cast to IInfoPage, stopped,
		/// closed and disposed; a failed cast is logged and leaves m_Control set.
		/// </summary>
		private void RemoveControl() {
			if(m_Control==null)
				return;
			try{
				if(m_Control.InvokeRequired) {
					BeginInvoke(new RemoveControlDelegate(RemoveControl));
				} else {
					if(m_Control!=null) {
						Controls.Remove(m_Control);
						if(m_OldParent!=null) {
							m_Control.Location=m_OldPosition;
							m_OldParent.Controls.Add(m_Control);
						} else {
							((CalriVio.Model.IInfoPage)m_Control).Stop();
							((CalriVio.Model.IInfoPage)m_Control).Close();
							m_Control.Dispose();
						}
						m_Control=null;
						m_OldParent=null;
					}
				}
			} catch(Exception e) {
				LogError(e.ToString());
			}
		}
		public event System.EventHandler PresentationClosed;
		private void LogError(string msg) {
			System.Diagnostics.EventLog.WriteEntry(this.ToString(),msg,System.Diagnostics.EventLogEntryType.Error);
		}
		/// <summary>
		/// KeyPreview is on, so Escape reaches the form even when a child control has focus.
		/// </summary>
		private void frmFullScreen_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			if(e.KeyCode==Keys.Escape) {
				Close();
			}
		}
    }
    #endregion
}
