/*
 * Shows the element library as a tree of folders with element nodes and turns the pad's commands
 * into library calls. Initialize must run first: it fetches the library and icon services, hangs
 * the library's folder tree under the pad and adds each element's node. Element nodes carry their
 * CInfoElementDescriptor in Tag. Renames go through AfterLabelEdit, while moves and deletes reach
 * the library through the tree's events, after which the folder tree is saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Elements.Factory;
using CalriVio.Services;
using CalriVio.Model;

namespace CalriVio.ElementsPad {
    /// <summary>
    /// The Elements pad: the library's folders (Directories.vdir) with its elements (one .isel each)
    /// in a CustomTreeView. A right click shows the context menu of the folder, the root or the
    /// element; a node dragged onto a page is inserted by the page. The folder tree is saved
    /// whenever it changes.
    /// </summary>
    public class ucElementsPad : UserControl, IElementsPad {
        /// <summary>
        /// Prefix of the menu paths; m_Tree_NodeMouseClick appends Dir\Root\, Dir\ or Element\ to
        /// it.
        /// </summary>
        private const string CONTEXT_MENU = "CalriVio\\Elements\\ContextMenu\\";
        private CustomTreeView m_Tree;
        private CustomTreeNode m_Root;
        private ILibraryService m_Library;
        private IElementsIconsService m_Icons;
        private string m_Title = string.Empty;
        private Bitmap m_Icon;
        private bool m_IsInitialize;

        public event EventHandler TitleChanged;
        public event EventHandler IconChanged;

        public ucElementsPad() {
            m_Tree = new CustomTreeView();
            m_Tree.Dock = DockStyle.Fill;
            m_Tree.HideSelection = false;
            m_Tree.NodeMouseClick += new TreeNodeMouseClickEventHandler(m_Tree_NodeMouseClick);
            m_Tree.AfterLabelEdit += new NodeLabelEditEventHandler(m_Tree_AfterLabelEdit);
            m_Tree.DeleteNonVirtualNode += new DeleteNonVirtualNodeHandler(m_Tree_DeleteNonVirtualNode);
            // Any drop on the tree saves the folder tree; this handler uses m_Library, so it needs
            // Initialize to have run.
            m_Tree.DragDrop += delegate { m_Library.SaveElementsVirtualDir(); };
            Controls.Add(m_Tree);
            Dock = DockStyle.Fill;
            Title = cydeNex.Language.GetString("STR_ELEMENTS");
        }

        #region IPadContent Members
        public string Title {
            get { return m_Title; }
            set {
                m_Title = value;
                if (TitleChanged != null)
                    TitleChanged(this, EventArgs.Empty);
            }
        }

        public Bitmap Icon {
            get { return m_Icon; }
            set {
                m_Icon = value;
                if (IconChanged != null)
                    IconChanged(this, EventArgs.Empty);
            }
        }

        public Control Control {
            get { return this; }
        }

        public string PadName {
            get { return "ElementsPad"; }
        }

        public bool IsInitialize {
            get { return m_IsInitialize; }
        }

        public void RedrawContent() {
            m_Tree.Refresh();
        }

        /// <summary>
        /// Shows the library: its folder tree under the root, each element in its folder.
        /// </summary>
        public void Initialize() {
            // The library service is used below without a null check, so it must be registered.
            // The icon service may be missing, and then nodes get no image.
            m_Library = (ILibraryService)ixraNorServices.Services.GetService(typeof(ILibraryService));
            m_Icons = (IElementsIconsService)ixraNorServices.Services.GetService(typeof(IElementsIconsService));
            if (m_Icons != null) {
                m_Tree.ImageList = m_Icons.GetImageList();
                // The first image of the list serves as the pad's icon.
                Icon = (Bitmap)m_Tree.ImageList.Images[0];
            }
            m_Root = m_Library.GetElementsVirtualDirs();
            m_Root.Text = Title;
            m_Tree.Nodes.Add(m_Root);
            foreach (CInfoElementDescriptor descriptor in m_Library.GetElements()) {
                ShowElement(m_Tree.InsertAtExistingNode(descriptor));
            }
            m_Root.Expand();
            // Set last, so IsInitialize reports true only after the tree is filled.
            m_IsInitialize = true;
        }
        #endregion

        #region IElementsPad Members
        /// <summary>
        /// A new element of the given kind, with a free name, in the folder (the root when the
        /// elements' menu asks).
        /// </summary>
        public void CreateNewElement(object Parent, string Type) {
            // A null or non-node Parent puts the element in the root.
            CustomTreeNode folder = (Parent as CustomTreeNode) ?? m_Root;
            IInfoElement element = ixraNorElementFactory.Factory.Create(Type);
            element.ModelName = m_Library.GetNewElementName(element.DisplayName);
            // Name and folder are set before AddElement so the library stores them; after that the
            // element's layout control is only disposed.
            element.VirtualDirID = folder.GUID;
            CInfoElementDescriptor descriptor = m_Library.AddElement(element);
            element.LayoutControl.Dispose();
            m_Tree.SelectedNode = ShowElement(m_Tree.AddNewModel(folder, descriptor));
        }

        public void RenameElement(CustomTreeNode Node) {
            m_Tree.LabelEdit = true;
            Node.BeginEdit();
        }

        public void DeleteElement(CustomTreeNode Node) {
            m_Library.RemoveElement((CInfoElementDescriptor)Node.Tag);
            Node.Remove();
        }

        public void InsertElement(CustomTreeNode Node) {
            ContextMenuElementInsert insert = new ContextMenuElementInsert();
            insert.Owner = Node;
            insert.Run();
        }

        /// <summary>
        /// The element's settings dialog; what is confirmed there is saved back into the library.
        /// </summary>
        public void OpenElement(CustomTreeNode Node) {
            CInfoElementDescriptor descriptor = (CInfoElementDescriptor)Node.Tag;
            IInfoElement element = (IInfoElement)m_Library.GetElement(descriptor.FileName);
            // Only a confirmed dialog writes the element back to its file.
            if (element.ShowConfig()) {
                element.Save(descriptor.FileName);
            }
            // The element was loaded only for the dialog, so its layout control is disposed either
            // way.
            element.LayoutControl.Dispose();
        }

        public void AddNewVirtualDir(CustomTreeNode Node) {
            CustomTreeNode folder = m_Tree.AddNewVirtualDir(Node, m_Tree.GetNewVirtualDirName(m_Root));
            // Folders take the icon keyed by the CustomTreeNode type name.
            SetImage(folder, typeof(CustomTreeNode).Name);
            m_Tree.SelectedNode = folder;
            m_Library.SaveElementsVirtualDir();
        }

        /// <summary>
        /// The folder goes with its subfolders, and their elements leave the library.
        /// </summary>
        public void DeleteVirtualDir(CustomTreeNode Node) {
            m_Tree.DeleteVirtualDir(Node);
            m_Library.SaveElementsVirtualDir();
        }

        public void RenameVirtualDir(CustomTreeNode Node) {
            m_Tree.LabelEdit = true;
            Node.BeginEdit();
        }
        #endregion

        private CustomTreeNode ShowElement(CustomTreeNode Node) {
            // Element nodes carry their descriptor in Tag, and its Type picks the icon.
            SetImage(Node, ((CInfoElementDescriptor)Node.Tag).Type);
            // Lets a move into another folder update the element's file through
            // Node_OnGuidChanged.
            Node.OnGuidChanged += new CustomTreeNodeGuidChangedHandler(Node_OnGuidChanged);
            return Node;
        }

        private void SetImage(CustomTreeNode Node, string Type) {
            if (m_Icons != null) {
                Node.ImageIndex = m_Icons.GetIndex(Type);
                Node.SelectedImageIndex = Node.ImageIndex;
            }
        }

        private void m_Tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            if (e.Button != MouseButtons.Right) {
                return;
            }
            CustomTreeNode node = (CustomTreeNode)e.Node;
            m_Tree.SelectedNode = node;
            // The root (no parent), a folder or an element each picks its own menu. A right click
            // on an element shows the menu under CalriVio\Elements\ContextMenu\Element\, with the
            // node as owner.
            string path = node.Parent == null ? "Dir\\Root\\" : (node.IsVurtualDirectory ? "Dir\\" : "Element\\");
            IMenuService menuService = (IMenuService)ixraNorServices.Services.GetService(typeof(IMenuService));
            menuService.ShowContextMenu(CONTEXT_MENU + path, node, m_Tree, e.Location);
        }

        /// <summary>
        /// A folder's name is unique in the tree, an element's in the library.
        /// </summary>
        private void m_Tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            // The rename methods switch LabelEdit on for one edit only, so it is turned off again
            // here whatever the outcome.
            m_Tree.LabelEdit = false;
            CustomTreeNode node = (CustomTreeNode)e.Node;
            // A null label means the edit was left without a change; empty, blank or unchanged
            // labels are dropped as well.
            if (e.Label == null || e.Label.Trim().Length == 0 || e.Label == node.Text) {
                e.CancelEdit = true;
                return;
            }
            // Folder names are checked against the whole tree from the root, element names against
            // the library.
            if (node.IsVurtualDirectory ? m_Tree.CheckIfVirtualNameExists(m_Root, e.Label) : m_Library.ElementNameExists(e.Label)) {
                e.CancelEdit = true;
                MessageBox.Show(String.Format(cydeNex.Language.GetString("STR_NAME_EXISTS"), e.Label),
                    cydeNex.Language.GetString("STR_CALRIVIO_WARNING"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (node.IsVurtualDirectory) {
                // The node text is set before saving because a label edit only reaches the node
                // after this handler.
                node.Text = e.Label;
                m_Library.SaveElementsVirtualDir();
            }
            else {
                // If the library rename fails, the node keeps its old text.
                e.CancelEdit = !m_Library.RenameElement((CInfoElementDescriptor)node.Tag, e.Label);
            }
        }

        private void m_Tree_DeleteNonVirtualNode(object sender, DeleteNonVirtualNodeEventArgs args) {
            // Element nodes the tree deletes, such as those inside a deleted folder, leave the
            // library here.
            m_Library.RemoveElement(args.Descriptor);
        }

        /// <summary>
        /// An element dragged into another folder keeps that folder in its file.
        /// </summary>
        private void Node_OnGuidChanged(object source, CustomTreeNodeGuidChangedEventArgs args) {
            // The new folder GUID goes into both the descriptor and the element file: the element
            // is loaded, changed and saved, and then its layout control is disposed.
            args.Descriptor.VirtualDirID = args.GUID;
            IInfoElement element = (IInfoElement)m_Library.GetElement(args.Descriptor.FileName);
            element.VirtualDirID = args.GUID;
            element.Save(args.Descriptor.FileName);
            element.LayoutControl.Dispose();
        }
    }
}
