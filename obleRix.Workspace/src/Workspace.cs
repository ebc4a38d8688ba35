/*
 * Main form that hosts document windows and tool pads, keeps the lists of open documents, pads and
 * config pads, and hands their on-screen placement to a pluggable layout object. The interface
 * language is picked in the constructor from a per-user registry value. PrepareToShow must run
 * before the form is used: it builds the status bar, main menu and toolbar, and only then creates
 * the layout, whose Attach shows every pad and document already recorded. Document dirty changes
 * and the layout's active-window changes are re-raised as this form's own events. The closeAll
 * flag mutes active-window notifications during a bulk close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PortalBuilder.Base;
using PortalBuilder.IDE;

using CalriVio.Services;
using CalriVio.IDEControls;
using Microsoft.Win32;

namespace obleRix.Workspace
{
	public class Workspace : Form, IWorkspace
    {
        /// <summary>
        /// Name of the registry value, under the current user's key at REGISTRY_PATH, that holds
        /// the language's display name.
        /// </summary>
        private const string REG_ENTRY_NAME = "Language";
        private const string REGISTRY_PATH = "Software\\ZalmeDor\\CalriVio\\";

		/// <summary>
		/// Documents currently open; each one keeps a DirtyChanged subscription for as long as it
		/// is in this list.
		/// </summary>
		private WindowContentCollection m_Views;
		private PadContentCollection m_Pads;
		/// <summary>
		/// Null until PrepareToShow assigns a layout; the show methods then only record content,
		/// and Attach displays it later.
		/// </summary>
		private IWorkspaceLayout m_WorkspaceLayout;
        private ConfigPadCollection m_ConfigPads;

        private IContainer components;
        private ToolStripContainer toolStripContainer1;

		public Workspace()
		{
			InitializeComponent();
            m_Pads = new PadContentCollection();
            m_Views = new WindowContentCollection();
            m_ConfigPads = new ConfigPadCollection();
            
            BackColor = Color.FromArgb(215, 215, 215);

            // An empty result means no key, no value or no matching language, and the fixed
            // fallback language is loaded instead.
            string lang = this.GetLanguageName();
            if (lang != string.Empty)
            {
                CalriVio.Services.cydeNex.Language.Load(lang);
            }
            else
            {
                CalriVio.Services.cydeNex.Language.Load("Macedonian");
            }
            // ToolStripManager.Renderer is static, so this look applies to every tool strip in the
            // process, not just this form.
            ToolStripManager.Renderer = new ToolStripProfessionalRenderer(new CustomColorTable());
		}

        public string Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }
 
		#region Implementation of IWorkspace

        /// <summary>
        /// Objekt of specific type of workspace window.
        /// </summary>
		public IWorkspaceWindow ActivWindow
		{
			get
			{
			    // Depends on a layout having been attached by PrepareToShow.
			    return m_WorkspaceLayout.ActivWindow;
			}
		}

        /// <summary>
        /// Change the status of the window.
        /// </summary>
        public event EventHandler ActivWindowChanged;

        /// <summary>
        /// Add new documents object in Collection 
        /// </summary>
		public IWorkspaceWindow ShowWindowContent(IWindowContent widowContent)
		{
		    // With no layout yet the document is only recorded and gets no window, so null is
		    // returned.
		    IWorkspaceWindow workspaceWindow = null;
		    if (m_WorkspaceLayout != null) {
		        workspaceWindow = m_WorkspaceLayout.ShowWindowContent(widowContent);
		    }

            m_Views.Add(widowContent);
            // Removed again in CloseWindowContent, so a closed document stops raising workspace
            // dirty events.
            widowContent.DirtyChanged += widowContent_DirtyChanged;
            if (workspaceWindow != null) {
                workspaceWindow.SelectWindow();
            }
            OnWindowContentOpened(new WindowContentEventArgs(widowContent));

		    return workspaceWindow;
		}

		/// <summary>
		/// Re-raises any document's change with the workspace as sender and fresh args, so
		/// listeners cannot tell which document changed.
		/// </summary>
		private void widowContent_DirtyChanged(object sender, EventArgs e)
		{
			if (DirtyChanged != null) {
				DirtyChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Add the new window
		/// </summary>
        /// <example>
        /// For example window for properties!!
        /// </example>
		public void ShowPad(IPadContent padContent)
		{
		    if (m_WorkspaceLayout != null) {
		        m_WorkspaceLayout.ShowPad(padContent);
		    }
               // The pad is recorded even without a layout, so a layout attached later still shows
               // it.
               m_Pads.Add(padContent);
           
		}

		/// <summary>
		/// Close the object of specific type.
		/// </summary>
		/// <param name="windowContent"></param>
		public void CloseWindowContent(IWindowContent windowContent)
		{
			// The handler is only removed when the document was recorded, but the closed hook and
			// Dispose below run either way.
			if (m_Views.Contains(windowContent)) {
				m_Views.Remove(windowContent);
				windowContent.DirtyChanged -= widowContent_DirtyChanged;
			}

			// Raised whenever the list is empty after this call, including when the closed
			// document was never in it.
			if (m_Views.Count == 0 && AllContentsClosed != null) {
				AllContentsClosed.Invoke(this, new EventArgs());
			}

			OnWindowContentClosed(new WindowContentEventArgs(windowContent));
			
            windowContent.Dispose();
			windowContent = null;
		}

		public void CloseAllWindowContents()
		{
            try
            {
                closeAll = true;
                // Iterates a copy because each CloseWindow leads back to CloseWindowContent, which
                // removes the document from m_Views.
                List<IWindowContent> views = new List<IWindowContent>(m_Views);
                IWorkspaceWindow workspaceWindow;
                foreach (IWindowContent view in views)
                {
                    workspaceWindow = view.WorkspaceWindow;
                    // A view shown without a window has none to close. An exception is shown and
                    // stops the remaining closes.
                    if (workspaceWindow != null)
                        workspaceWindow.CloseWindow(false);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                closeAll = false;
                // Stands in for the per-window notifications muted by closeAll, and runs even when
                // a close threw.
                WorkspaceLayoutActivWindowChanged(this, EventArgs.Empty);
            }

		}
		#endregion

		public void RedrawAllComponents()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region Implementation of IDirty

		public event EventHandler DirtyChanged;

		#endregion

        /// <summary>
        /// Represent the layout form the Workspace which is present on the 
        /// Workspace like a Layout.
        /// </summary>
		public IWorkspaceLayout WorkspaceLayout
		{
			get {
				return m_WorkspaceLayout;
			}
			set {
				// The old layout is unhooked and detached before the new one is attached, so only
				// one layout is on the form at a time.
				if (m_WorkspaceLayout != null) {
					m_WorkspaceLayout.ActivWindowChanged -= WorkspaceLayoutActivWindowChanged;
					m_WorkspaceLayout.Detach();
				}
				m_WorkspaceLayout = value;
				this.OnWorkspaceLayoutChanged();
			}
		}

        /// <summary>
        /// Objects of the Collection
        /// </summary>
		public WindowContentCollection WindowContents
		{
			get {
				return m_Views;
			}
			set {
				m_Views = value;
			}
		}

        /// <summary>
        /// Pads in workspace.
        /// </summary>
		public PadContentCollection Pads
		{
			get {
				return m_Pads;
			}
			set {
				m_Pads = value;
			}
		}

        public event EventHandler AllContentsClosed;

        public void AddConfigPad(string configPath, IConfigPad configPad)
        {
            this.m_ConfigPads.Add(configPath, configPad);
        }

        public ConfigPadCollection ConfigPads
        {
            get
            {
                return m_ConfigPads;
            }
        }


		/// <summary>
		/// Close runs OnClosing, which may cancel; a modeless form that closes is disposed, so
		/// IsDisposed tells whether the exit happened.
		/// </summary>
		public bool Exit()
		{
			Close();
			// A window that refuses to close keeps the workspace open.
			return IsDisposed;
		}
	
		/// <summary>
		/// Order matters: pads must already be registered when the menu is built and when the
		/// layout is created on the last line.
		/// </summary>
		public void PrepareToShow()
        {
            IStatusbarService statusbarService = (IStatusbarService)CalriVio.Services.ixraNorServices.Services.GetService(typeof(IStatusbarService));
            if (statusbarService != null)
            {
                Controls.Add(statusbarService.Control);
                statusbarService.SetMessage("Ready.");
            }
			
			PortalBuilder.Base.IMenuService menuService = (PortalBuilder.Base.IMenuService)CalriVio.Services.ixraNorServices.Services.GetService(typeof(PortalBuilder.Base.IMenuService));

            
			foreach (IPadContent padContent in this.Pads) {
				// Each pad gets its own entry under the View menu, keyed by its PadName, before
				// the menu is built.
				string padDir = "PortalBuider\\MainMenu\\View\\" + padContent.PadName + "\\";				
				menuService.AddMenuCommand(padDir, new PadMenuItem(padContent));
			}

			MenuStrip menu = menuService.BuildMainMenu("PortalBuider\\MainMenu\\");
			menu.Dock = DockStyle.Top;
			Controls.Add(menu);
			this.MainMenuStrip = menu;

            IToolBarService toolbarService =(IToolBarService) CalriVio.Services.ixraNorServices.Services.GetService(typeof(IToolBarService));
            if (toolbarService != null) {
                toolbarService.HostControl = toolStripContainer1.TopToolStripPanel;
            }
			
            // Uses the first registered layout; the setter attaches it, and the control it adds to
            // the form is moved by OnControlAdded.
            this.WorkspaceLayout = oXWorkSpace.Create(oXWorkSpace.Layouts[0]);
		    
		}

        public Form MainForm
        {
            get {
                return this;
            } 
        }

		public IPadContent GetPadContent(string padName)
        {
            return m_Pads[padName]; 
        }

        public IPadContent GetPadContent(Type padType)
        {
            return m_Pads.GetPadContent(padType);
        }

        public void ShowConfig()
        {
            
        }


		#region Methods
		/// <summary>
		/// Closes documents one at a time through the workspace reached via oXWorkSpace, always
		/// taking the first one left.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
            
			base.OnClosing(e);
            
			while (oXWorkSpace.WorkSpace.WindowContents.Count > 0) {
				IWindowContent content = oXWorkSpace.WorkSpace.WindowContents[0];
				// A document with no window cannot be closed through one, so it is just dropped
				// from the list.
				if (content.WorkspaceWindow == null) {
					oXWorkSpace.WorkSpace.WindowContents.Remove(content);
					continue;
				}
				content.WorkspaceWindow.CloseWindow(false);
				// A window that closes takes its document out of the list; if it is still there,
				// the close was refused and the form stays open.
				if (oXWorkSpace.WorkSpace.WindowContents.IndexOf(content) >= 0) {
					e.Cancel = true;
					return;
				}
			}
		}

		private void OnWorkspaceLayoutChanged()
		{
			// Attach runs before the handler is added, so the layout's first activation during
			// Attach is not forwarded; OnLoad sends one instead.
			if (m_WorkspaceLayout != null) {
				m_WorkspaceLayout.Attach(this);
				m_WorkspaceLayout.ActivWindowChanged += WorkspaceLayoutActivWindowChanged;
			}
		}
		
		protected virtual void OnWindowContentClosed(WindowContentEventArgs e)
		{
		}
		
		protected virtual void OnWindowContentOpened(WindowContentEventArgs e)
		{
		}
		
		private bool closeAll = false;
		
		/// <summary>
		/// Forwards the layout's change unless CloseAllWindowContents is running, which sends a
		/// single notification at the end.
		/// </summary>
		private void WorkspaceLayoutActivWindowChanged(object sender, EventArgs e)
		{
			if (!closeAll) {
				if (ActivWindowChanged != null) {
					ActivWindowChanged(this, e);
				}
			}
		}
		
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Gives listeners one notification at startup so they can read the initial active
			// window.
			this.WorkspaceLayoutActivWindowChanged(this, EventArgs.Empty);
		}

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // A layout control added to the form is moved into the tool strip container's content
            // panel, so docked toolbars sit around it.
            if (e.Control is IWorkspaceLayout)
            {
                Controls.Remove(e.Control);
                toolStripContainer1.ContentPanel.Controls.Add(e.Control);
            }
        }

         private string GetLanguageDisplayName()
        {
            string retval = string.Empty;
            // When the value is missing GetValue returns null, so the method can return null; a
            // non-string value fails the cast, is caught and yields empty.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REGISTRY_PATH);
            try
            {
                if (key != null)
                {
                    retval = (string)key.GetValue(REG_ENTRY_NAME);
                }
            }
            catch (Exception) { }
            finally
            {
                if (key != null) key.Close();
            }
            return retval;
        }

        private string GetLanguageName()
        {
            // A null display name is not equal to empty, reaches the loop, matches no language and
            // ends as empty, the same as a missing key.
            string displayName = GetLanguageDisplayName();
            string langName = string.Empty;

            if (displayName != string.Empty)
            {
                PortalBuilder.Base.ILanguageManager langManager = (PortalBuilder.Base.ILanguageManager)CalriVio.Services.ixraNorServices.Services.GetService(typeof(PortalBuilder.Base.ILanguageManager));
                // Linear scan; the first language whose display name matches supplies the name
                // passed to Language.Load.
                foreach (PortalBuilder.Base.ILanguage lang in langManager.Languages)
                {
                    if (lang.DisplayName == displayName)
                    {
                        langName = lang.Name;
                        break;
                    }
                }
            }
            return langName;
        }
		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tool strip container fills the whole client area.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Workspace));
            this.toolStripContainer1 = new ToolStripContainer();
            this.toolStripContainer1.SuspendLayout();
            this.SuspendLayout();
            this.toolStripContainer1.ContentPanel.Size = new Size(1016, 709);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new Size(1016, 734);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1016, 734);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(1024, 768);
            this.Name = "Workspace";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Workspace";
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.ResumeLayout(false);
        }
	}
}
