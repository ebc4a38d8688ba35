/*
 * Tree view that lays out configuration pads by their paths and reports which pad the user
 * selected. BuildConfigTree asks the collection for the descendants of "Config\" and splits them
 * into first-level segments. It then recursively builds one node per segment: a ConfigPadNode
 * where a pad is registered at exactly that path, otherwise a plain folder ConfigNode. Selecting a
 * folder expands it and moves the selection to its first child, so selection cascades down until
 * it reaches a pad; that pad becomes SelectedConfigPad and SelectedConfigPadChanged is raised.
 * Folder images switch between closed and open as nodes collapse and expand.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace PortalBuilder.IDE
{
    public class ConfigPadsTree : TreeView
    {
        public event EventHandler SelectedConfigPadChanged;

        /// <summary>
        /// The collection passed to the latest public BuildConfigTree call; the recursive helpers
        /// read it.
        /// </summary>
        private ConfigPadCollection m_ConfigPads;

        public ConfigPadsTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the whole tree. m_SelectedConfigPad is not reset here and keeps the previous
        /// pad until another pad node is selected.
        /// </summary>
        public void BuildConfigTree(ConfigPadCollection configPads)
        {
            Nodes.Clear();
            m_ConfigPads = configPads;

            // The root is fixed, so only pads registered below "Config\" appear.
            BuildConfigTree("Config\\",Nodes );
        }

        /// <summary>
        /// Adds one node per distinct first segment below path. Example: pads at "Config\A\",
        /// "Config\A\B\" and "Config\C\" with path "Config\" give segments "A" and "C". The node
        /// for "Config\A\" then recurses and builds "Config\A\B\" beneath itself.
        /// </summary>
        private void BuildConfigTree(string path, TreeNodeCollection nodes)
        {
          
            ConfigPadCollection subPads = m_ConfigPads.FindConfigPadsByParentPath(path);
            // An empty result yields no segments, so the recursion stops at leaves.
            if (subPads != null)
            {
                foreach (string subPath in subPads.FindAllSubPaths(path))
                {
                    // path already ends in a backslash, so path + subPath is the child path
                    // without its trailing separator; BuildSubItems adds it.
                    ConfigNode tn = BuildSubItems(path + subPath, subPads,nodes );
                    AddTreeNode(tn,nodes);
                }
            }
        }

        /// <summary>
        /// Returns null when there are no candidates, and AddTreeNode ignores a null node.
        /// </summary>
        private ConfigNode BuildSubItems(string parentPath, ConfigPadCollection configItems, TreeNodeCollection nodes)
        {
            ConfigNode tn = null;

            if (configItems == null || configItems.IsEmpty())
                return tn;

            if (!parentPath.EndsWith("\\"))
                parentPath += "\\";

            // A pad registered at exactly this path makes the node a pad node; otherwise the path
            // is only an intermediate folder.
            IConfigPad iCp = configItems.FindConfigPadByPath(parentPath  );

            // Both branches recurse, so a pad whose path also has deeper pads gets those pads as
            // child nodes. Children are added before the node itself is attached.
            if (iCp != null)
            {
                tn = new ConfigPadNode(iCp, parentPath);
                BuildConfigTree(parentPath, tn.Nodes);
            }
            else
            {
                tn = new ConfigNode(parentPath);
                BuildConfigTree(parentPath, tn.Nodes);
            }
            return tn;
        }

        /// <summary>
        /// If a node with the same ConfigPath already exists anywhere in nodes or below, the new
        /// node is nested under it; otherwise it is added directly to nodes.
        /// </summary>
        private void AddTreeNode(ConfigNode tn, TreeNodeCollection nodes)
        {
            if (tn == null || nodes == null)
                return;

            ConfigNode ctn = FindNodeByPath(tn.ConfigPath, nodes );

            if (ctn != null)
                ctn.Nodes.Add(tn);
            else
                nodes.Add(tn);
        }

        /// <summary>
        /// Depth-first search that checks each parent before its children. The foreach casts every
        /// node to ConfigNode, so a plain TreeNode in the collection throws InvalidCastException.
        /// </summary>
        private ConfigNode FindNodeByPath(string path, TreeNodeCollection nodes)
        {
            if (nodes != null)
            {
                foreach (ConfigNode node in nodes)
                {
                    if (node.ConfigPath == path)
                        return node;

                     ConfigNode found = FindNodeByPath(path, node.Nodes);
                     if (found != null)
                         return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Raises the event only when the pad reference changes, so reselecting the same pad is
        /// silent.
        /// </summary>
        protected void OnSelectedConfigPadChanged(IConfigPad iConfigPad)
        {
            if (m_SelectedConfigPad != iConfigPad)
            {
                m_SelectedConfigPad = iConfigPad;
                if (SelectedConfigPadChanged != null)
                    SelectedConfigPadChanged(this, EventArgs.Empty);

            }
        }

        #region Public Properties

        public IConfigPad SelectedConfigPad
        {
            get { return m_SelectedConfigPad; }
        }

        #endregion

        #region Private Fields

        private IConfigPad m_SelectedConfigPad;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Pad nodes report their pad and stop. Folder nodes expand and pass the selection to their
        /// first child, which runs this method again. The chain ends at the first pad down the
        /// leftmost branch, or at a folder with no children.
        /// </summary>
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (e.Node is ConfigPadNode)
            {
                OnSelectedConfigPadChanged( (e.Node as ConfigPadNode).iConfigPad );
                return;
            }

            // Expanding raises OnAfterExpand, which may already have moved the selection to the
            // first child before the assignment below.
            if (!e.Node.IsExpanded)
                e.Node.Expand();

            if (e.Node.Nodes != null && e.Node.Nodes.Count > 0)
                SelectedNode = e.Node.Nodes[0];
            
        }

        /// <summary>
        /// Collapsed folders show image 0, the closed folder, in both states; pad nodes keep their
        /// own images.
        /// </summary>
        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (!(e.Node is ConfigPadNode))
            {
                e.Node.SelectedImageIndex = 0;
                e.Node.ImageIndex = 0;
            }
        }

        /// <summary>
        /// Expanded folders show image 1, the open folder, in both states.
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);

                if (!(e.Node is ConfigPadNode))
                {
                    e.Node.SelectedImageIndex = 1;
                    e.Node.ImageIndex = 1;

                    // Moves the selection into the folder only when no pad is selected, so
                    // expanding a folder while a pad is selected leaves that pad selected.
                    if (!(SelectedNode is ConfigPadNode)
                        && e.Node.Nodes != null
                        && e.Node.Nodes.Count > 0)
                        SelectedNode = e.Node.Nodes[0];
                }

        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
        }
        

        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private ImageList imageList1;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		/// <summary>
		/// Loads four images from the resources. ConfigNode uses indexes 0 and 1, and ConfigPadNode
		/// uses 3 when unselected and 2 when selected. Lines and plus-minus glyphs are hidden, so
		/// folders open through selection.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigPadsTree));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Icons.16x16.ClosedFolderBitmap.png");
            this.imageList1.Images.SetKeyName(1, "Icons.16x16.OpenFolderBitmap.png");
            this.imageList1.Images.SetKeyName(2, "Icons.16x16.BrowserAfter.png");
            this.imageList1.Images.SetKeyName(3, "transparent 16x16x32.png");
            // 
            // ConfigPadsTree
            // 
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.HideSelection = false;
            this.ImageIndex = 0;
            this.ImageList = this.imageList1;
            this.SelectedImageIndex = 0;
            this.ShowLines = false;
            this.ShowPlusMinus = false;
            this.ShowRootLines = false;
            this.ResumeLayout(false);

		}
        #endregion
    }

    /// <summary>
    /// Folder node whose Text and ConfigPath are both the full normalised path, for example
    /// "Config\A\".
    /// </summary>
    public class ConfigNode : TreeNode
    {
        #region Public Properties
        public string ConfigPath
        {
            get { return m_ConfigPath; }
        }

        #endregion

        #region Protected Fields

        protected string m_ConfigPath = string.Empty;

        #endregion

        #region Constructors

        public ConfigNode(string text):base(text)
        {
            m_ConfigPath = text;
            // Closed folder normally, open folder when selected; the expand and collapse handlers
            // later overwrite both indexes.
            ImageIndex = 0;
            SelectedImageIndex = 1;
        }

        #endregion
    }

    /// <summary>
    /// Node for a registered pad. It keeps the path in ConfigPath but shows the pad's title, and
    /// the expand and collapse handlers leave its images alone.
    /// </summary>
    public class ConfigPadNode : ConfigNode
    {
        private IConfigPad m_ConfigPad;

        #region Constructors

        public ConfigPadNode(IConfigPad configPad, string path) : base(path)
        {
            ImageIndex =3;
            SelectedImageIndex = 2;
            // Replaces the path text set by the base constructor; a null configPad throws here.
            Text = configPad.Title;
            m_ConfigPad = configPad;

        }

        #endregion

        #region Public Properties

        public IConfigPad iConfigPad
        {
            get { return m_ConfigPad; }
        }

        #endregion

    }
}
