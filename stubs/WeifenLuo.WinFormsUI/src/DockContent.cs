// Stand-in for DockPanel Suite 1.x (namespace WeifenLuo.WinFormsUI): the dockable form and its
// handler, with the members obleRix.Workspace calls. See DockPanel.cs.
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI
{
    public interface IDockContent
    {
        DockContentHandler DockHandler { get; }
    }

    public class DockContentHandler
    {
        private DockContent m_Content;

        internal DockContentHandler(DockContent content)
        {
            m_Content = content;
        }

        public bool HideOnClose { get; set; }
        internal DockPanel DockPanel { get; private set; }
        internal DockState DockState { get; set; }
        internal bool IsHidden { get; set; }

        public void Show()
        {
            if (DockPanel != null)
                DockPanel.Show(m_Content, DockState);
        }

        internal void Show(DockPanel dockPanel, DockState dockState)
        {
            if (DockPanel != null && DockPanel != dockPanel)
                DockPanel.Remove(m_Content);
            DockPanel = dockPanel;
            dockPanel.Show(m_Content, dockState);
        }

        public void Hide()
        {
            if (DockPanel != null)
                DockPanel.Hide(m_Content);
        }

        internal void Close()
        {
            if (HideOnClose)
                Hide();
            else
                m_Content.Close();
        }
    }

    public class DockContent : Form, IDockContent
    {
        private DockContentHandler m_DockHandler;
        private string m_TabText = string.Empty;
        internal TabPage Page;

        public DockContent()
        {
            m_DockHandler = new DockContentHandler(this);
        }

        public DockContentHandler DockHandler
        {
            get { return m_DockHandler; }
        }

        public string TabText
        {
            get { return m_TabText; }
            set
            {
                m_TabText = value;
                if (Page != null)
                    Page.Text = value;
            }
        }

        /// <summary>
        /// Only stored; nothing here limits where the content may dock, as DockPanel Suite does
        /// with this property.
        /// </summary>
        public DockAreas DockableAreas { get; set; }

        public bool IsHidden
        {
            get { return m_DockHandler.IsHidden; }
        }

        public void Show(DockPanel dockPanel, DockState dockState)
        {
            m_DockHandler.Show(dockPanel, dockState);
        }

        /// <summary>
        /// Shows the content again where it was, or as a document the first time.
        /// </summary>
        public void Show(DockPanel dockPanel)
        {
            m_DockHandler.Show(dockPanel, m_DockHandler.DockState == DockState.Unknown ? DockState.Document : m_DockHandler.DockState);
        }

        public new void Show()
        {
            m_DockHandler.Show();
        }

        protected virtual string GetPersistString()
        {
            return GetType().ToString();
        }

        internal string PersistString
        {
            get { return GetPersistString(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (m_DockHandler.DockPanel != null)
                m_DockHandler.DockPanel.Remove(this);
            base.Dispose(disposing);
        }
    }
}
