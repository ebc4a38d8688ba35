using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using CalriVio.Base.Models;
using Resolution;
using CalriVio.Server.Utils;
namespace CalriVio.Server {
	/// <summary>
	/// Borderless black window that shows one page at a time and returns it to its previous
	/// container when the page is replaced or the form closes.
	/// </summary>
	public class frmFullScreen : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;
		private System.Drawing.Point m_OldPosition=new System.Drawing.Point();
		private FormState formState=new FormState();
		public frmFullScreen() {
			InitializeComponent();
			// The window is maximized before the pointer is hidden, so the pointer is hidden over
			// the full-screen area.
			formState.Maximize(this);
			Cursor.Hide();
		}
		private Control m_OldParent;
		private Control m_Control;
		/// <summary>
		/// The page is handed back before the base close runs, so the form never closes while still
		/// holding it.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			formState.Restore(this);
			RemoveControl();
			Thread.Sleep(1000);
			base.OnFormClosing(e);
		}
		private object m_Tag;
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


		public void SetPage(Control ctrl) {
			try {
				// Calls from other threads are queued onto the UI thread, so this returns before
				// the page is shown.
				if(InvokeRequired) {
					BeginInvoke(new SetPageDelegate(SetPage),new object[] {ctrl});
				} else {
				
					// Any current page is handed back first, so only one page is ever held.
					RemoveControl();
					m_OldParent=ctrl.Parent;
					m_Control=ctrl;
					// The parent and position are kept so the page can be put back exactly where
					// it was.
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
		private void RemoveControl() {
			if(m_Control==null)
				return;
			try{
				if(m_Control.InvokeRequired) {
					BeginInvoke(new RemoveControlDelegate(RemoveControl));
				} else {
					if(m_Control!=null) {
						Controls.Remove(m_Control);
						// A page with no previous parent must implement IInfoPage. Otherwise the
						// cast throws and the error is logged.
						if(m_OldParent!=null) {
							m_Control.Location=m_OldPosition;
							m_OldParent.Controls.Add(m_Control);
						} else {
							((CalriVio.Model.IInfoPage)m_Control).Stop();
							((CalriVio.Model.IInfoPage)m_Control).Close();
							m_Control.Dispose();
						}
						// Clearing these makes a repeated call return early.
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
		private void frmFullScreen_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			// KeyPreview lets the form see Escape before the page does.
			if(e.KeyCode==Keys.Escape) {
				Close();
			}
		}
	}
}
