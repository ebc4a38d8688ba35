/*
 * Hosts a content object in a docking document tab and passes its events to the IDE. The
 * constructor puts the content's control in the tab, links content and window to each other, and
 * follows the content's dirty flag so the tab text gains an asterisk while changes are unsaved.
 * Closing runs the WindowClosing handlers and then OnCloseWindow, which may prompt to save; the
 * outcome is stored so CloseWindow can report it. Dispose removes the links and the dirty
 * subscription.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI;
using System.ComponentModel;

namespace obleRix.Workspace
{
    public class WorkspaceWidow:DockContent, PortalBuilder.IDE.IWorkspaceWindow
    {
        # region Private members
        private IContainer components;
        private PortalBuilder.IDE.IWindowContent m_WindowContent;
        /// <summary>
        /// Set at the end of each OnClosing pass to whether the close went ahead; CloseWindow
        /// returns it after calling Close.
        /// </summary>
        private bool IsClosed;
        #endregion
        #region ctors
        public WorkspaceWidow()
        {
            InitializeComponent();
        }
        public WorkspaceWidow(PortalBuilder.IDE.IWindowContent windowContent)
            : this()
        {
            m_WindowContent = windowContent;
            m_WindowContent.WorkspaceWindow = this;
            // Limited to the document area, so the tab cannot be docked as a side panel.
            DockableAreas = DockAreas.Document;
            DockPadding.All = 2;
            Controls.Add(m_WindowContent.Control);

            m_WindowContent.DirtyChanged += m_WindowContent_DirtyChanged;
        }
        #endregion

        /// <summary>
        /// Builds TabText from m_Title rather than from TabText, so the asterisk never doubles: a
        /// title "Page1" shows as "Page1*" while dirty and as "Page1" again once clean.
        /// </summary>
        void m_WindowContent_DirtyChanged(object sender, EventArgs e)
        {
            if (m_WindowContent.IsDirty)
            {
                TabText = String.Format("{0}*", m_Title);
            }
            else
            {
                TabText = m_Title;
            }
            OnTitleChanged(EventArgs.Empty);
        }
        #region Dispose
        /// <summary>
        /// Detaches from the content before disposing, so later DirtyChanged events no longer reach
        /// this window and the content no longer refers to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Controls.Clear();
            if (m_WindowContent != null)
            {
                m_WindowContent.DirtyChanged -= m_WindowContent_DirtyChanged;
                m_WindowContent.WorkspaceWindow = null;
            }

            m_WindowContent = null;
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WorkspaceWidow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "WorkspaceWidow";
            this.ResumeLayout(false);
        }
        #endregion

        #region IWorkSpaceWindow members
        private string m_Title = "";
        /// <summary>
        /// The getter returns TabText, which may carry the dirty asterisk, while the setter stores
        /// the bare title that later tab texts are built from.
        /// </summary>
        public string Title
        {
            get
            {
                return TabText;
            }
            set
            {
                m_Title = value;
                TabText = m_Title;
                OnTitleChanged(EventArgs.Empty);
            }
        }

        public event EventHandler TitleChanged;
        public event EventHandler WindowClosed;
        public event CancelEventHandler WindowClosing;
        public event EventHandler WindowSelected;
        public event EventHandler WindowDeselected;

        public PortalBuilder.IDE.IWindowContent WindowContent
        {
            get
            {
                return m_WindowContent;
            }
        }

        protected virtual void OnTitleChanged(EventArgs e)
        {
            if (TitleChanged != null)
            {
                TitleChanged(this, e);
            }
        }
        /// <summary>
        /// WindowClosing's handlers may cancel first, then the content is asked; the Closing
        /// handlers see the outcome, which is recorded so CloseWindow can report whether Close
        /// actually closed the tab.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (WindowClosing != null)
                WindowClosing(this, e);
            if (!e.Cancel)
                e.Cancel = !OnCloseWindow(false);
            base.OnClosing(e);
            IsClosed = !e.Cancel;
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (WindowClosed != null)
            {
                WindowClosed(this, EventArgs.Empty);
            }
        }

        protected virtual void OnCloseEvent(EventArgs e)
        {
            OnWindowDeselected(e);
            if (WindowClosed != null)
            {
                WindowClosed(this, e);
            }
        }

        public virtual void OnWindowSelected(EventArgs e)
        {
            if (WindowSelected != null)
            {
                WindowSelected(this, e);
            }
        }

        public virtual void OnWindowDeselected(EventArgs e)
        {
            if (WindowDeselected != null)
            {
                WindowDeselected(this, e);
            }
            
        }

        /// <summary>
        /// Returns whether the window may close. Force agrees without asking the content, clean
        /// content decides through CloseContent, and dirty content triggers a Yes/No/Cancel prompt
        /// with Cancel as the default button.
        /// </summary>
        public bool OnCloseWindow(bool force)
        {
            if (force)
            {
                return true;
            }
            else if (WindowContent.IsDirty == false)
            {
                return WindowContent.CloseContent();
            }
            else
            {
                // Every asterisk is removed from the title, so the prompt names the document and
                // not its dirty marker.
                string message = string.Format(CalriVio.Services.cydeNex.Language.GetString("STR_SAVE_THE_CHANGES"), WindowContent.WorkspaceWindow.Title.Replace("*", ""));
                DialogResult result = MessageBox.Show(message, CalriVio.Services.cydeNex.Language.GetString("STR_CALRIVIO_WARNING"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);

                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else if (result == DialogResult.No)
                {
                    return WindowContent.CloseContent();
                }
                else if (result == DialogResult.Yes)
                {
                    // Content that is not a model designer has no save step, so Yes closes it as
                    // if saving had succeeded; a failed save keeps the window open.
                    bool saveResult = true;
                    if (WindowContent is PortalBuilder.IDE.IModelDesigner)
                    {
                        saveResult = (WindowContent as PortalBuilder.IDE.IModelDesigner).Save();
                    }

                    if (saveResult == false)
                    {
                        return false;
                    }
                    else
                    {
                        return WindowContent.CloseContent();
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Close runs OnClosing, which records in IsClosed whether the tab actually closed; that
        /// value is returned.
        /// </summary>
        public bool CloseWindow(bool force)
        {
            Close();
            return IsClosed;
        }

        public void SelectWindow()
        {
            Show();
        }
        #endregion
        /// <summary>
        /// Explicit interface implementation that exposes the form's own disposed state.
        /// </summary>
        bool PortalBuilder.IDE.IWorkspaceWindow.IsDisposed 
        {
            get 
            {
                return base.IsDisposed;
            }
        }
    }
}
