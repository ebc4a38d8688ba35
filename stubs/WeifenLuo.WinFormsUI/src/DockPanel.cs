// Stand-in for DockPanel Suite 1.x (namespace WeifenLuo.WinFormsUI), written from the calls of
// obleRix.Workspace on plain Windows Forms: pads docked left or right and documents in the middle, each
// area a row of tabs; hide and show; the active document and content events; the layout written
// by SaveAsXml and read back by LoadFromXml. Only the members obleRix.Workspace uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace WeifenLuo.WinFormsUI
{
    /// <summary>
    /// The library's DockState also has floating, top, bottom, auto-hide and hidden states; this
    /// stub has only these four.
    /// </summary>
    public enum DockState { Unknown, Document, DockLeft, DockRight }

    public enum DocumentStyles { DockingWindow }

    /// <summary>
    /// The library's DockAreas also has flags for floating and for each side, and Document is not
    /// its first flag; here Document is the only flag.
    /// </summary>
    [Flags]
    public enum DockAreas { Document = 1 }

    public delegate IDockContent DeserializeDockContent(string persistString);

    public class DockPanel : Panel
    {
        private class Area
        {
            public Panel Panel;
            public TabControl Tabs;
            public Splitter Splitter;
            public Button Close;
        }

        private Dictionary<DockState, Area> m_Areas = new Dictionary<DockState, Area>();
        private List<DockContent> m_Contents = new List<DockContent>();
        private IDockContent m_ActiveContent;
        private IDockContent m_ActiveDocument;

        public event EventHandler ActiveDocumentChanged;
        public event EventHandler ActiveContentChanged;

        /// <summary>
        /// ActiveAutoHideContent only stores a value in this stub, while the library shows the
        /// auto-hide pad it is given.
        /// </summary>
        public IDockContent ActiveAutoHideContent { get; set; }
        /// <summary>
        /// Setting DocumentStyle changes nothing in this stub, unlike the library, where it decides
        /// how documents are shown and the enum has further styles.
        /// </summary>
        public DocumentStyles DocumentStyle { get; set; }

        public DockPanel()
        {
            // Added front to back: the side areas are docked first, the documents fill the rest.
            AddArea(DockState.Document, DockStyle.Fill, 0);
            AddArea(DockState.DockRight, DockStyle.Right, 260);
            AddArea(DockState.DockLeft, DockStyle.Left, 200);
            UpdateAreas();
        }

        public IDockContent ActiveDocument
        {
            get { return m_ActiveDocument; }
        }

        public IDockContent ActiveContent
        {
            get { return m_ActiveContent; }
        }

        private void AddArea(DockState state, DockStyle dock, int width)
        {
            Area area = new Area();
            area.Panel = new Panel();
            area.Panel.Dock = dock;
            area.Panel.Width = width;
            area.Tabs = new TabControl();
            area.Tabs.Dock = DockStyle.Fill;
            area.Tabs.SelectedIndexChanged += delegate { Activate(ContentOf(area.Tabs.SelectedTab)); };
            // The close button of the area: a pad that hides on close is hidden, others close.
            Button close = area.Close = new Button();
            close.FlatStyle = FlatStyle.Flat;
            close.Size = new Size(18, 18);
            close.Paint += delegate(object sender, PaintEventArgs e)
            {
                e.Graphics.DrawLine(Pens.Black, 5, 5, 12, 12);
                e.Graphics.DrawLine(Pens.Black, 12, 5, 5, 12);
            };
            close.Click += delegate
            {
                DockContent content = ContentOf(area.Tabs.SelectedTab);
                if (content != null)
                    content.DockHandler.Close();
            };
            area.Panel.Resize += delegate { close.Location = new Point(area.Panel.Width - close.Width - 2, 1); };
            area.Panel.Controls.Add(close);
            area.Panel.Controls.Add(area.Tabs);
            if (dock != DockStyle.Fill)
            {
                area.Splitter = new Splitter();
                area.Splitter.Dock = dock;
                Controls.Add(area.Splitter);
            }
            Controls.Add(area.Panel);
            m_Areas.Add(state, area);
        }

        private static DockContent ContentOf(TabPage page)
        {
            return page == null || page.Controls.Count == 0 ? null : page.Controls[0] as DockContent;
        }

        private void UpdateAreas()
        {
            foreach (Area area in m_Areas.Values)
            {
                area.Close.Visible = area.Tabs.TabPages.Count > 0;
                if (area.Splitter != null)
                {
                    area.Panel.Visible = area.Tabs.TabPages.Count > 0;
                    area.Splitter.Visible = area.Tabs.TabPages.Count > 0;
                }
            }
        }

        private void Activate(DockContent content)
        {
            if (content != null && content != m_ActiveContent)
            {
                m_ActiveContent = content;
                if (ActiveContentChanged != null)
                    ActiveContentChanged(this, EventArgs.Empty);
            }
            IDockContent document = ContentOf(m_Areas[DockState.Document].Tabs.SelectedTab);
            if (document != m_ActiveDocument)
            {
                m_ActiveDocument = document;
                if (ActiveDocumentChanged != null)
                    ActiveDocumentChanged(this, EventArgs.Empty);
            }
        }

        internal void Show(DockContent content, DockState state)
        {
            if (!m_Contents.Contains(content))
            {
                m_Contents.Add(content);
                content.TopLevel = false;
                content.FormBorderStyle = FormBorderStyle.None;
                content.Dock = DockStyle.Fill;
                content.Page = new TabPage();
                content.Page.Controls.Add(content);
                content.Visible = true;
                content.Enter += delegate { Activate(content); };
            }
            TabControl tabs = m_Areas[state].Tabs;
            if (content.Page.Parent != tabs)
            {
                if (content.Page.Parent != null)
                    ((TabControl)content.Page.Parent).TabPages.Remove(content.Page);
                content.Page.Text = content.TabText;
                tabs.TabPages.Add(content.Page);
            }
            content.DockHandler.DockState = state;
            content.DockHandler.IsHidden = false;
            UpdateAreas();
            tabs.SelectedTab = content.Page;
            Activate(content);
        }

        internal void Hide(DockContent content)
        {
            if (content.Page != null && content.Page.Parent != null)
                ((TabControl)content.Page.Parent).TabPages.Remove(content.Page);
            content.DockHandler.IsHidden = true;
            if (m_ActiveContent == content)
                m_ActiveContent = null;
            UpdateAreas();
            Activate(null);
        }

        internal void Remove(DockContent content)
        {
            Hide(content);
            m_Contents.Remove(content);
            if (content.Page != null)
            {
                content.Page.Controls.Remove(content);
                content.Page.Dispose();
                content.Page = null;
            }
        }

        /// <summary>
        /// The panel owns its contents, hidden ones too: they are disposed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (DockContent content in m_Contents.ToArray())
                    content.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Writes the width of the side areas and each content's persist string, state and
        /// visibility.
        /// </summary>
        public void SaveAsXml(string fileName)
        {
            // The library writes a much fuller layout, with panes and windows; this stub writes
            // only side-area widths and one entry per content, so layout files of the two differ.
            XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("DockPanel");
            foreach (KeyValuePair<DockState, Area> area in m_Areas)
            {
                if (area.Key == DockState.Document)
                    continue;
                writer.WriteStartElement("Area");
                writer.WriteAttributeString("DockState", area.Key.ToString());
                writer.WriteAttributeString("Width", area.Value.Panel.Width.ToString());
                writer.WriteEndElement();
            }
            foreach (DockContent content in m_Contents)
            {
                writer.WriteStartElement("Content");
                writer.WriteAttributeString("PersistString", content.PersistString);
                writer.WriteAttributeString("DockState", content.DockHandler.DockState.ToString());
                writer.WriteAttributeString("IsHidden", content.IsHidden.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Restores the widths, then shows each content that the callback gives for its persist
        /// string in its saved state; a null from the callback skips the entry.
        /// </summary>
        public void LoadFromXml(string fileName, DeserializeDockContent deserializeContent)
        {
            // The library refuses to load a layout into a panel that already holds contents; this
            // stub has no such check and shows each listed content again.
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Area"))
            {
                DockState state = (DockState)Enum.Parse(typeof(DockState), element.GetAttribute("DockState"));
                m_Areas[state].Panel.Width = int.Parse(element.GetAttribute("Width"));
            }
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Content"))
            {
                IDockContent content = deserializeContent(element.GetAttribute("PersistString"));
                if (content == null)
                    continue;
                content.DockHandler.Show(this, (DockState)Enum.Parse(typeof(DockState), element.GetAttribute("DockState")));
                if (bool.Parse(element.GetAttribute("IsHidden")))
                    content.DockHandler.Hide();
            }
        }
    }
}
