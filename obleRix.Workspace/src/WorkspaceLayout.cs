/*
 * Docking layout, registered under a layout name, that places the workspace's pads and documents
 * in a DockPanel. Attach adds it to the main form, restores a saved dock arrangement from a config
 * file beside the application, shows every recorded pad and document, then hooks the panel's
 * events; Detach undoes these steps. Pads are kept one per PadName, and each document gets a
 * WorkspaceWidow docked as a document whose close is routed back to the workspace. The arrangement
 * is saved to the same file when the main form closes. Active-document changes drive
 * deselect/select calls and ActivWindowChanged, and active-pad changes feed the pad named
 * PropertyGridPad.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using PortalBuilder.IDE;
using WeifenLuo.WinFormsUI;

namespace obleRix.Workspace
{
	[PortalBuilder.IDE.WorkspaceLayout("DockingLayout", typeof(WorkspaceLayout))]
	public class WorkspaceLayout : UserControl, IWorkspaceLayout
	{
		private IContainer components;
		private DockPanel m_DockPanel;
		private IWorkspace m_Workspace;
		/// <summary>
		/// One WorkspacePad per pad name, filled by ShowPad or by GetContent while a saved layout
		/// loads.
		/// </summary>
		private Dictionary<string, WorkspacePad> m_PadContentHash;

		public WorkspaceLayout()
		{
			InitializeComponent();
			this.Dock = DockStyle.Fill;
			m_PadContentHash = new Dictionary<string, WorkspacePad>();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_DockPanel = new DockPanel();
			this.SuspendLayout();
			this.m_DockPanel.ActiveAutoHideContent = null;
			this.m_DockPanel.Dock = DockStyle.Fill;
			this.m_DockPanel.DocumentStyle = DocumentStyles.DockingWindow;
			this.m_DockPanel.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.m_DockPanel.Location = new Point(0, 0);
			this.m_DockPanel.Name = "m_DockPanel";
			this.m_DockPanel.Size = new Size(175, 150);
			this.m_DockPanel.TabIndex = 0;
			this.AutoScaleMode = AutoScaleMode.None;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.BackColor = Color.FromArgb(215, 215, 215);
			this.Controls.Add(this.m_DockPanel);
			this.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.Name = "WorkspaceLayout";
			this.Size = new Size(175, 150);
			this.ResumeLayout(false);
		}

		#region Implementation of IWorkspaceLayout
      
		public IWorkspaceWindow ActivWindow
		{
			get
			{
				// Disposed windows count as no active window, so a closed window is never reported
				// as active.
				IWorkspaceWindow wsWindow = m_DockPanel.ActiveDocument as IWorkspaceWindow;
				if (wsWindow == null || wsWindow.IsDisposed) return null;
				return wsWindow;
			}
		}

		public event EventHandler ActivWindowChanged;

		public void Attach(IWorkspace workspace)
		{			
			m_Workspace = workspace;
		    if (m_Workspace != null) {

		        // On the Workspace form this add is caught by its OnControlAdded and moved into
		        // the tool strip container.
		        m_Workspace.MainForm.Controls.Add(this);
		        m_Workspace.MainForm.FormClosed += new FormClosedEventHandler(MainForm_FormClosed);
		        this.BringToFront();
		        // Loading first lets GetContent create the saved pads, so ShowPad below finds them
		        // by name and only shows them instead of docking them at defaults.
		        LoadWorkspaceLayoutConfiguration();

		        foreach (IPadContent padContent in m_Workspace.Pads) {
		            this.ShowPad(padContent);
		        }

		        foreach (IWindowContent view in m_Workspace.WindowContents) {
		            ShowWindowContent(view);
		        }

		        // Handlers are added after the pads and windows are shown; the direct call below
		        // then sends one initial change.
		        m_DockPanel.ActiveDocumentChanged += ActiveMdiChanged;
		        m_DockPanel.ActiveContentChanged += ActiveContentChanged;

		        ActiveMdiChanged(this, EventArgs.Empty);
		    }
		}

		public void Detach()
		{
			// A new delegate for the same method equals the one added in Attach, so this removes
			// it.
			m_DockPanel.ActiveDocumentChanged -= new EventHandler(ActiveMdiChanged);
			m_DockPanel.ActiveContentChanged -= new EventHandler(ActiveContentChanged);

			foreach(IPadContent padContent in  m_Workspace.Pads) {
				UnloadPad(padContent);
			}

			foreach (IWindowContent windowContent in m_Workspace.WindowContents)
			{
				// Clearing the window makes a later ShowWindowContent build a new one instead of
				// reusing one from this panel.
				windowContent.WorkspaceWindow = null;
			}
			
			m_Workspace.MainForm.Controls.Remove(this);
			m_Workspace.MainForm.FormClosed -= new FormClosedEventHandler(MainForm_FormClosed);
			m_Workspace = null;
		}

		public void HidePad(IPadContent padContent)
		{
			if (this.m_PadContentHash.ContainsKey(padContent.PadName)) {				
				this.m_PadContentHash[padContent.PadName].DockHandler.Hide();
			}
		}

		public bool IsPadVisible(IPadContent padContent)
		{
			return this.m_PadContentHash.ContainsKey(padContent.PadName) && !this.m_PadContentHash[padContent.PadName].IsHidden;
		}

		public void ActivatePad(IPadContent padContent)
		{
			this.ActivatePad(padContent.PadName);
		}

		public void ActivatePad(string padName)
		{
			if (this.m_PadContentHash.ContainsKey(padName)) {
				this.m_PadContentHash[padName].Show();
			}
		}

		public void UnloadPad(IPadContent padContent)
		{
			if (m_PadContentHash.ContainsKey(padContent.PadName)) {
				WorkspacePad pad = this.m_PadContentHash[padContent.PadName];
				// Removed from the map before Close, so a later ShowPad with the same name builds
				// a fresh pad.
				this.m_PadContentHash.Remove(padContent.PadName);                
				pad.Close();
				pad.Dispose();
			}
		}

		public void RedrawAllComponents()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		
		public void ShowPad(IPadContent padContent)
		{
			try {
				if(padContent == null)
					return;

				if(!this.m_PadContentHash.ContainsKey(padContent.PadName)) {

					if(!padContent.IsInitialize)
						padContent.Initialize();

					WorkspacePad workspacePad = new WorkspacePad(padContent);
					// New pads dock on the right, toolbox pads on the left; pads already known
					// keep their place.
					DockState state = DockState.DockRight;
					if(padContent is IToolBoxPad)
						state = DockState.DockLeft;
					workspacePad.Show(this.m_DockPanel, state);
					m_PadContentHash.Add(padContent.PadName, workspacePad);
				}
				else {
					m_PadContentHash[padContent.PadName].DockHandler.Show();
				}
			}
			catch(Exception e) {
				MessageBox.Show(e.ToString());
			}
		}

		public IWorkspaceWindow ShowWindowContent(IWindowContent windowContent)
		{     
			WorkspaceWidow workspaceWidow = null;
			try {
				// An existing, undisposed window is shown again instead of wrapping the document
				// in a second window.
				if (windowContent.WorkspaceWindow != null && windowContent.WorkspaceWindow is WorkspaceWidow) {
					WorkspaceWidow ww = windowContent.WorkspaceWindow as WorkspaceWidow;
					if (!ww.IsDisposed) {
						ww.Show(m_DockPanel);
						return ww;
					}
				}
				workspaceWidow = new WorkspaceWidow(windowContent);
				workspaceWidow.WindowClosed+=new EventHandler(wsWindow_WindowClosed);
				workspaceWidow.Show(this.m_DockPanel, DockState.Document);				
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
				workspaceWidow = null;
			}
			
			return workspaceWidow;
		}

        #endregion

		
		public virtual void OnActiveWorkspaceWindowChanged(EventArgs e)
		{
            IWorkspaceWindow newWindow = this.ActivWindow;
			// Repeated events for the same window do nothing, so select/deselect are not called
			// twice.
			if (this.oldSelectedWindow == newWindow) {
				return;
			}
			// Raised when nothing is active or the window has content; a window without content
			// changes selection silently.
			if (newWindow == null || newWindow.WindowContent != null) {
				if (ActivWindowChanged != null) {
					ActivWindowChanged(this, e);
				}
			}
			
			if (this.oldSelectedWindow != null) {
				this.oldSelectedWindow.OnWindowDeselected(EventArgs.Empty);
			}
            this.oldSelectedWindow = newWindow;
			if (this.oldSelectedWindow != null) {
				// Selection is only sent when the content has a control to act on.
				if (this.oldSelectedWindow.WindowContent != null && this.oldSelectedWindow.WindowContent.Control != null) {
					this.oldSelectedWindow.OnWindowSelected(EventArgs.Empty);
				}
			}
		}

        private IWorkspaceWindow oldSelectedWindow;
		
		private void ActiveMdiChanged(object sender, EventArgs e)
		{
			this.OnActiveWorkspaceWindowChanged(e);
		}

		private void ActiveContentChanged(object sender, EventArgs e)
		{
			this.OnActiveWorkspacePadChanged(e);
		}

		private void wsWindow_WindowClosed(object sender, EventArgs e)
		{
			WorkspaceWidow wsWindow = (WorkspaceWidow)sender;
			wsWindow.WindowClosed -= new EventHandler(wsWindow_WindowClosed);
			// Order matters: the workspace closes the document first, oldSelectedWindow is cleared
			// so the next change does not deselect a disposed window, and the active window is
			// then recomputed.
			if (wsWindow.WindowContent != null) {
				m_Workspace.CloseWindowContent(wsWindow.WindowContent);
				if (wsWindow == oldSelectedWindow) {
					oldSelectedWindow = null;
				}
				wsWindow.Dispose();
				ActiveMdiChanged(this, null);
			}
		}
		
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}
		
		private void LoadWorkspaceLayoutConfiguration()
		{
			try {
				string AppDirectory = AppDomain.CurrentDomain.BaseDirectory;
				string file = Path.Combine(AppDirectory, "Workspacelayout.config");
				if (File.Exists(file)) {
					// GetContent maps each persisted name to a pad; names it cannot resolve get
					// null.
					m_DockPanel.LoadFromXml(file, GetContent);
				}
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
			}
		}
		
		private IDockContent GetContent(string padContentName)
		{
			IDockContent retval = null;
			try {
				// An existing entry is only a fallback: when the workspace also has the pad, Add
				// throws on the duplicate name, the empty catch swallows it and the existing pad
				// is returned.
				if (m_PadContentHash.ContainsKey(padContentName)) {
					retval = m_PadContentHash[padContentName];
				}
				IPadContent padContent = oXWorkSpace.WorkSpace.GetPadContent(padContentName);
				if (padContent != null) {
					if (!padContent.IsInitialize) {
						padContent.Initialize();
					}
					WorkspacePad workspacePad = new WorkspacePad(padContent);
					m_PadContentHash.Add(padContent.PadName, workspacePad);
					return workspacePad;
				}
			}
			catch {
			}
			return retval;
		}
		
		/// <summary>
		/// Saves to the same file Attach loads, so the next start restores this arrangement; save
		/// failures are ignored.
		/// </summary>
		private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try {
				string AppDirectory = AppDomain.CurrentDomain.BaseDirectory;
				string file = Path.Combine(AppDirectory, "Workspacelayout.config");
				m_DockPanel.SaveAsXml(file);
			}
			catch {
			}
		}
		
		private void OnActiveWorkspacePadChanged(EventArgs e)
		{
			WorkspacePad workspacePad = m_DockPanel.ActiveContent as WorkspacePad;
			if (workspacePad != null) {
				// A pad that is itself a property-grid object becomes the object shown by the pad
				// named PropertyGridPad.
				if (workspacePad.PadContent is IPropertyGridObject) {
					IPropertyGridObject propertyGridObject = workspacePad.PadContent as IPropertyGridObject;
					IPropertyGridPad propertyGridPad = oXWorkSpace.WorkSpace.Pads["PropertyGridPad"] as IPropertyGridPad;
					if (propertyGridPad != null) {
						propertyGridPad.PropertyGridObject = propertyGridObject;
					}
				}
			}
		}
    
	}
}
