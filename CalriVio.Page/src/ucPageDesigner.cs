/*
 * Hosts one ucPage at a time for editing and forwards the designer commands to it. NewPage,
 * OpenPage and the Model setter all end in SetPageControl, which disposes the previous page, sets
 * the new one up for editing, hooks its events and clears the dirty flag. Element and undo events
 * set IsDirty, whose change raises DirtyChanged; saving clears it and refreshes the window title.
 * Most members read m_Page, so a page must have been set before they are called. Dispose releases
 * the page, element controls held only by undo steps and the temporary folder NewPage made.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CalriVio.Model;
using CalriVio.Services;
using PortalBuilder.Base;
using PortalBuilder.Base.Undo;
using PortalBuilder.IDE;

namespace CalriVio.Page
{
    /// <summary>
    /// The page designer: a window content that hosts one ucPage for editing. A page file is
    /// loaded the way the player loads it (CInfoBaseModel.Load, then a new ucPage's SetPage).
    /// </summary>
    public class ucPageDesigner : UserControl, IPageDesigner, IPropertyGridObject, IUndoRedoManager
    {
        /// <summary>
        /// Internal, so the upload dialog offers the same filter when a page has no file yet.
        /// </summary>
        internal const string PAGE_FILTER = "Page (*.ispg)|*.ispg";

        private ucPage m_Page = null;
        private IWorkspaceWindow m_WorkspaceWindow = null;
        private bool m_IsDirty = false;
        /// <summary>
        /// Null unless NewPage ran; Dispose deletes this folder with all it holds.
        /// </summary>
        private string m_NewPageDirectory = null;

        public event EventHandler DirtyChanged;
        public event CancelEventHandler Saving;
        public event EventHandler Saved;
        public event EventHandler SelectedGridObjectChanged;

        public ucPageDesigner()
        {
            this.AutoScroll = true;
            this.BackColor = Color.FromArgb(215, 215, 215);
            this.Dock = DockStyle.Fill;
        }

        #region IPageDesigner Members

        /// <summary>
        /// A new empty page; until it is saved its Data folder lies in a folder of its own under
        /// the temporary folder.
        /// </summary>
        public void NewPage()
        {
            // The "N" format gives 32 hex digits without hyphens, so each new page gets its own
            // folder under the temporary folder's CalriVio subfolder.
            m_NewPageDirectory = Path.Combine(Path.GetTempPath(), "CalriVio", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_NewPageDirectory);

            ucPage Page = new ucPage();
            Page.ModelName = cydeNex.Language.GetString("STR_NEW_PAGE");
            Page.ModelDirectory = m_NewPageDirectory;
            SetPageControl(Page);
        }

        public void OpenPage()
        {
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                Dialog.Filter = PAGE_FILTER;
                if (Dialog.ShowDialog() == DialogResult.OK)
                {
                    OpenPage(Dialog.FileName);
                }
            }
        }

        public void OpenPage(string FileName)
        {
            IInfoPage Loaded = (IInfoPage)CInfoBaseModel.Load(FileName);
            // Set before the null check, so a file holding no page still reaches the setter, which
            // reports it.
            Model = Loaded;
            if (Loaded == null)
                return;
            // The loaded page only served as the source that SetPage copied from, so it is closed
            // and its control disposed here.
            Loaded.Close();
            (Loaded as Control).Dispose();
        }

        public void SavePage()
        {
            // A page without a file name, such as a new one, goes through the Save As dialog;
            // otherwise it is written over its own file.
            if (m_Page.ModelFileName == string.Empty)
            {
                SaveAsPage();
            }
            else
            {
                SavePage(m_Page.ModelFileName);
            }
        }

        public void SaveAsPage()
        {
            // Cancelling leaves the file name and dirty flag as they were, which Save reads as a
            // failed save.
            using (SaveFileDialog Dialog = new SaveFileDialog())
            {
                Dialog.Filter = PAGE_FILTER;
                Dialog.FileName = m_Page.ModelName;
                if (Dialog.ShowDialog() == DialogResult.OK)
                {
                    SavePage(Dialog.FileName);
                }
            }
        }

        public void SetZoom(double Zoom)
        {
            m_Page.Zoom = Zoom;
        }

        public void StartPresentation()
        {
            m_Page.Preview();
        }

        public void InsertElement(IInfoElement Element)
        {
            m_Page.InsertNewElement(Element);
        }

        #endregion

        #region IModelDesigner Members

        /// <summary>
        /// The page edited. A page set here is copied into a new ucPage, as the player does; for
        /// none (a file that held no page) the new page shows its error and is dropped.
        /// </summary>
        public IInfoBaseModel Model
        {
            get { return m_Page; }
            set
            {
                ucPage Page = new ucPage();
                Page.SetPage((IInfoPage)value);
                if (value == null)
                {
                    Page.Dispose();
                    return;
                }
                // Init runs only for a real page; SetPageControl then disposes the page shown
                // until now.
                Page.Init();
                SetPageControl(Page);
            }
        }

        public string ModelType
        {
            get { return typeof(ucPage).Name; }
        }

        public bool AllowUndo
        {
            get { return m_Page.Manager.AllowUndo; }
        }

        public bool Undo()
        {
            // Returns true whatever Undo did; AllowUndo tells whether there is a step.
            m_Page.Undo();
            return true;
        }

        public bool AllowRedo
        {
            get { return m_Page.Manager.AllowRedo; }
        }

        public bool Redo()
        {
            m_Page.Redo();
            return true;
        }

        public bool AllowCut
        {
            get { return m_Page.SelectedElement != null; }
        }

        public bool Cut()
        {
            m_Page.Cut();
            Page_SelectionChanged(this, EventArgs.Empty);
            return true;
        }

        public bool AllowCopy
        {
            get { return m_Page.SelectedElement != null; }
        }

        public bool Copy()
        {
            m_Page.Copy();
            Page_SelectionChanged(this, EventArgs.Empty);
            return true;
        }

        public bool AllowPaste
        {
            // The clipboard format is named after IInfoElement, so Paste is offered only when the
            // clipboard holds data under that name.
            get { return Clipboard.ContainsData(typeof(IInfoElement).Name); }
        }

        public bool Paste()
        {
            m_Page.Paste(false);
            return true;
        }

        public bool AllowDelete
        {
            get { return m_Page.SelectedElement != null; }
        }

        public bool Delete()
        {
            // AllowDelete is false without a selection, so this expects a selected element.
            m_Page.RemoveElement(m_Page.SelectedElement);
            Page_SelectionChanged(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// False when a Saving handler cancels or no file was chosen for a new page.
        /// </summary>
        public bool Save()
        {
            CancelEventArgs Args = new CancelEventArgs();
            // All handlers share one CancelEventArgs, so the Cancel value left by the last handler
            // decides.
            if (Saving != null)
                Saving(this, Args);
            if (Args.Cancel)
                return false;

            SavePage();
            // An empty file name after SavePage means the Save As dialog was cancelled for a page
            // never saved; Saved is then not raised.
            if (m_Page.ModelFileName == string.Empty)
                return false;

            if (Saved != null)
                Saved(this, EventArgs.Empty);
            return true;
        }

        public object SelectedElement
        {
            get { return m_Page.SelectedElement; }
            set { m_Page.SelectedElement = value as IInfoElement; }
        }

        #endregion

        #region IWindowContent Members

        public Control Control
        {
            get { return this; }
        }

        public IWorkspaceWindow WorkspaceWindow
        {
            get { return m_WorkspaceWindow; }
            set
            {
                m_WorkspaceWindow = value;
                // A window attached after the page was set gets its title here.
                UpdateTitle();
            }
        }

        public bool IsDirty
        {
            get { return m_IsDirty; }
            set
            {
                // DirtyChanged fires only on a real change, so a run of edits raises it once until
                // the next save.
                if (m_IsDirty == value)
                    return;
                m_IsDirty = value;
                if (DirtyChanged != null)
                    DirtyChanged(this, EventArgs.Empty);
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsViewOnly
        {
            get { return false; }
        }

        public bool CloseContent()
        {
            return true;
        }

        #endregion

        #region IPropertyGridObject Members

        /// <summary>
        /// The page and its elements, for the Properties pad's list.
        /// </summary>
        public IEnumerable GetObjects()
        {
            // The page comes first, then its elements in the order of m_Page.Elements.
            ArrayList Objects = new ArrayList();
            Objects.Add(m_Page);
            foreach (IInfoElement Element in m_Page.Elements)
                Objects.Add(Element);
            return Objects;
        }

        /// <summary>
        /// The selected element, or the page when none is selected.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                if (m_Page.SelectedElement != null)
                    return m_Page.SelectedElement;
                return m_Page;
            }
            set
            {
                // Any value that is not an element, the page or null included, clears the element
                // selection, which makes the page the selected object.
                if (value is IInfoElement)
                    m_Page.SelectedElement = value as IInfoElement;
                else
                    m_Page.DeselectAll();
            }
        }

        public PropertyGridValueEventHandler PropertyGridValueChanged
        {
            // A new delegate is made on each read; it always points at
            // Page_PropertyGridValueChanged.
            get { return new PropertyGridValueEventHandler(Page_PropertyGridValueChanged); }
        }

        #endregion

        #region IUndoRedoManager Members

        public UndoRedoManager Manager
        {
            get { return m_Page.Manager; }
        }

        #endregion

        #region Helpers

        private void SavePage(string FileName)
        {
            m_Page.Save(FileName);
            // Cleared before UpdateTitle, so the title is set from ModelName without the window
            // adding the '*' back.
            IsDirty = false;
            UpdateTitle();
        }

        private void SetPageControl(ucPage Page)
        {
            // Only one page is hosted: the previous one is taken off, stopped, closed and disposed
            // first.
            if (m_Page != null)
            {
                Controls.Remove(m_Page);
                m_Page.Stop();
                m_Page.Close();
                m_Page.Dispose();
            }

            m_Page = Page;
            m_Page.AllowDrop = true;
            m_Page.Editing = true;
            // The control is sized to the page face so that AutoScroll shows scroll bars when the
            // face is larger than the designer.
            m_Page.Size = m_Page.FaceSize;
            Controls.Add(m_Page);

            // Adding, deleting or changing elements and any undo or redo mark the designer dirty;
            // element and page selection notify the Properties pad.
            m_Page.OnElementAdded += new OnElementActionHandler(Page_Changed);
            m_Page.OnElementDeleted += new OnElementActionHandler(Page_Changed);
            m_Page.OnElementDirty += new OnElementActionHandler(Page_Changed);
            m_Page.Manager.UndoRedoChange += new EventHandler(Page_Changed);
            m_Page.OnElementSelected += new OnElementActionHandler(Page_SelectionChanged);
            m_Page.OnPageSelected += new EventHandler(Page_SelectionChanged);
            m_Page.OnPageSizeChanged += new EventHandler(Page_SizeChanged);

            // A page just set counts as unchanged, also when it replaces one with unsaved edits.
            IsDirty = false;
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            // Does nothing until both a window and a page are present; WorkspaceWindow and
            // SetPageControl call it again.
            if (m_WorkspaceWindow != null && m_Page != null)
            {
                m_WorkspaceWindow.Title = m_Page.ModelName;
                // The title is set without the '*', which the window adds again on DirtyChanged.
                if (m_IsDirty && DirtyChanged != null)
                    DirtyChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event Handling

        private void Page_Changed(object sender, EventArgs args)
        {
            // An undo back to the saved state also marks the page dirty, since every undo or redo
            // change lands here.
            IsDirty = true;
        }

        /// <summary>
        /// Also raised after a cut, copy or delete: the Properties pad and the toolbar follow what
        /// can be cut, copied and pasted.
        /// </summary>
        private void Page_SelectionChanged(object sender, EventArgs args)
        {
            if (SelectedGridObjectChanged != null)
                SelectedGridObjectChanged(this, EventArgs.Empty);
        }

        private void Page_SizeChanged(object sender, EventArgs args)
        {
            // Keeps the hosting size equal to the face size, as SetPageControl set it.
            m_Page.Size = m_Page.FaceSize;
        }

        private void Page_PropertyGridValueChanged(object sender, PropertyGridValueChangedArgs args)
        {
            // Invalidate(true) repaints the page and its child controls, since an edited property
            // may change how any of them looks.
            m_Page.Invalidate(true);
            IsDirty = true;
            UpdateTitle();
        }

        #endregion

        /// <summary>
        /// The page stays referenced: the toolbar lets go of its undo manager after the close.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a page already disposed from being stopped and disposed
            // again.
            if (disposing && m_Page != null && !m_Page.IsDisposed)
            {
                // Elements taken off the page live on in its undo and redo steps until it closes.
                foreach (UndoRedoManager.UndoRedoStackItem Item in m_Page.Manager.UndoStack.Concat(m_Page.Manager.RedoStack))
                {
                    // Only owners no longer in Elements have their layout controls disposed here;
                    // an element still on the page is left to the page's own Close and Dispose.
                    if (Item.Owner is IInfoElement && !m_Page.Elements.Contains((IInfoElement)Item.Owner))
                        ((IInfoElement)Item.Owner).LayoutControl.Dispose();
                }
                m_Page.Stop();
                m_Page.Close();
                m_Page.Dispose();
                // The temporary folder from NewPage is deleted with its content, whether or not
                // the page was later saved somewhere else.
                if (m_NewPageDirectory != null && Directory.Exists(m_NewPageDirectory))
                    Directory.Delete(m_NewPageDirectory, true);
            }
            base.Dispose(disposing);
        }
    }
}
