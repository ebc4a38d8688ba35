using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalriVio.Model
{
    public class CustomTreeView : TreeView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
        /// <summary>
        /// DeleteNonVirtualNode delegate
        /// </summary>
        public event DeleteNonVirtualNodeHandler DeleteNonVirtualNode;

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomTreeView()
            : base()
        {
            InitializeComponent();

            // without this line, you cannot use drag-n-drop operations (we use the base
            // DoDragDrop() - see OnItemDrag()
            this.AllowDrop = true;
            this.Sorted = true;
        }

        #region "Drag-n-Drop methods"

        /// <summary>
        /// "Drag Over"
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            drgevent.Effect = DragDropEffects.Copy;

            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// Starting a drag operation
        /// </summary>
        /// <param name="e"></param>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            // Start a drag operation
            DoDragDrop(e.Item, DragDropEffects.Copy);
        }

        /// <summary>
        /// Drag enter event
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (!drgevent.Data.GetDataPresent(typeof(CustomTreeNode)))
            {
                drgevent.Effect = DragDropEffects.None;
            }
            else
            {
                drgevent.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Drop event
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // Cursor position in the treeview control
            Point cp = new Point();
            cp.X = drgevent.X;
            cp.Y = drgevent.Y;
            cp = PointToClient(cp);
            // Retrieve the node under the cursor
            CustomTreeNode destinationNode = (CustomTreeNode)GetNodeAt(cp);
            // Only virtual directories can receive drags
            if (destinationNode == null)
                return;
            if (!destinationNode.IsVurtualDirectory)
                return;

            // Drag'n'drop operation went well so far.
            // Let's retrieve the node that is being dropped
            if (!drgevent.Data.GetDataPresent(typeof(CustomTreeNode)))
                return;
            CustomTreeNode dragNode =
                (CustomTreeNode)drgevent.Data.GetData(typeof(CustomTreeNode));
            // A node is not dropped onto itself or into its own subtree
            for (TreeNode node = destinationNode; node != null; node = node.Parent)
                if (node == dragNode)
                    return;

            // Move the node (remove from current parent, or the top level, and add to new parent)
            dragNode.Remove();
            destinationNode.Nodes.Add(dragNode);

            // If we're not moving a virtual directory (i.e. we're moving a node that
            // represents an item), let it take the GUID of its new directory
            if (!dragNode.IsVurtualDirectory)
                dragNode.GUID = destinationNode.GUID;

            // The tree has changed: DragDrop's listeners are told
            base.OnDragDrop(drgevent);
        }

        #endregion

        #region "Logical Treeview methods"

        /// <summary>
        /// Adds a new CustomTreeNode node under the specified parent node
        /// </summary>
        /// <returns>the added node, which is where the item (the service offer) in model is added</returns>
        public CustomTreeNode AddNewModel(CustomTreeNode ParentNode,
                                          CInfoElementDescriptor Descriptor)
        {
            // Is the tree view OK?
            if (Nodes == null)
                return null;

            Descriptor.VirtualDirID = ParentNode.GUID;
            // Add the service descriptor under the cateogry node and return the
            // added node

            CustomTreeNode TempNode = new CustomTreeNode();
            TempNode.IsVurtualDirectory = false; // Item
            TempNode.Text = Descriptor.ElementName;

            // Attach the descriptor
            TempNode.Tag = Descriptor;
            ParentNode.Nodes.Add(TempNode);
            return TempNode;
        }

        /// <summary>
        /// InsertAtExistingNode - insert a new Custom Node at an existing node using
        /// the guid of the descriptor (if it already exists somewhere in the tree, the 
        /// new node is added to its parent).
        /// </summary>
        /// <param name="Descriptor"></param>
        public CustomTreeNode InsertAtExistingNode(CInfoElementDescriptor Descriptor)
        {
            // Is the tree view OK?
            if (this.Nodes == null || Nodes.Count == 0)
                return null;

            // First create the new node
            CustomTreeNode DescNode = new CustomTreeNode();
            DescNode.Text = Descriptor.ElementName;
            DescNode.IsVurtualDirectory = false;
            
            // Attach the descriptor
            DescNode.Tag = Descriptor;

            // The virtual directory the descriptor lives at might already exist
            if (Descriptor.VirtualDirID == Guid.Empty)
                Nodes[0].Nodes.Add(DescNode);
            else
            {
                CustomTreeNode Resulted =
                    GetNode((CustomTreeNode)this.Nodes[0], Descriptor.VirtualDirID);
                if (Resulted != null)
                    Resulted.Nodes.Add(DescNode);
                else
                // Somehow the node could not be found. Let's add a new node
                Nodes[0].Nodes.Add(DescNode);
            }

            return DescNode;
        }

        /// <summary>
        /// Adds a new CustomTreeNode node under the specified parent node
        /// </summary>
        /// <returns>the added node, which is where the virtual directory is created</returns>
        public CustomTreeNode AddNewVirtualDir(CustomTreeNode ParentNode, String Name)
        {
            CustomTreeNode TempNode = new CustomTreeNode();
 
            // Guids are generated from virtual directories and stored in their
            // CustomTreeNode.Guid property. Items (Service Offers) that will be added
            // in model's virtual directories will use this Guid to store their
            // VirtualDirID.
            TempNode.GUID = System.Guid.NewGuid();

            TempNode.IsVurtualDirectory = true;
            TempNode.Text = Name;

            ParentNode.Nodes.Add(TempNode);

            return TempNode;
        }

        /// <summary>
        /// Deletes a virtual directory node from the logical view of model(a.k.a the treeview)
        /// and all its decendants. This function throw DeleteNonVirtualNodeHandler event
        /// for all its decendants, so that we properly delet the corresponding serivce
        /// offers (non virtual nodes) from the model. 
        /// </summary>
        /// <param name="Node">virtual directory node to be deleted</param>
        public void DeleteVirtualDir(CustomTreeNode Node)
        {               
            // Fire DeleteNonVirtualNode for non virtual decendants
            OnDeleteNonVirtualNode(Node);
            Node.Parent.Nodes.Remove(Node);
        }

        /// <summary>
        /// Retrieves the node with the desired Guid
        /// </summary>
        /// <param name="RootNode"></param>
        /// <param name="guid"></param>
        private CustomTreeNode GetNode(CustomTreeNode RootNode, Guid guid)
        {
            // This is the node we want to find!
            CustomTreeNode RetNode = null;
            // Search all decendants
            foreach (CustomTreeNode decendant in RootNode.Nodes)
            {
                // Is it the node we're looking for?
                if (decendant.GUID == guid)
                {
                    RetNode = decendant;
                    break;
                }
                // Get decendant's decendent in recurcive manner (assuming there are some)
                RetNode = GetNode(decendant, guid);
                // If we found our node, break the loop here
                if (RetNode != null)
                    break;
            }
            // Variable RetNode here could either be null or @ the destination node
            return RetNode;
        }

        /// <summary>
        /// Check if a virtual node with the given name already exists at the Root node
        /// </summary>
        /// <param name="RootNode"></param>
        /// <param name="Name"></param>
        public bool CheckIfVirtualNameExists(CustomTreeNode RootNode, String Name)
        {
            bool RetVal = false;

            foreach (CustomTreeNode CurNode in RootNode.Nodes)
            {
                // Only virtual nodes will be checked
                if (CurNode.IsVurtualDirectory && CurNode.Text == Name)
                    return true;    // Found it

                // Still not found. Goto decendants
                RetVal |= CheckIfVirtualNameExists(CurNode, Name);
            }

            // We're here meaning that we did not find the desired node at this level
            return RetVal;
        }

        /// <summary>
        /// Retrieves a new unused name for a virtual directory
        /// </summary>
        /// <param name="RootNode"></param>
        public string GetNewVirtualDirName(CustomTreeNode RootNode)
        {
            // "Directory 1" is always the name of the first virtual directory.
            String Name = string.Empty;
            int DirNum = 1;

            Name = "Directory " + DirNum.ToString();
            DirNum++;

            while (CheckIfVirtualNameExists(RootNode, Name))
            {
                Name = "Directory " + DirNum.ToString();
                DirNum++;
            }
            
            return Name;
        }

        /// <summary>
        /// OnDeleteNonVirtualNode - fires the events for an avalanch of DeleteNonVirtualNode
        /// for all the non-virtual children of the specified ParentNode (which could
        /// be an ordinary - virtual - node in the tree as well). Note that the function
        /// is called recursively - in order to get nodes at all levels of the tree.
        /// </summary>
        /// <param name="ParentNode"></param>
        void OnDeleteNonVirtualNode(CustomTreeNode ParentNode)
        {
            // Deletes a Virtual node and its entire non-virtual contant by firing off
            // an avalanch of DeleteNonVirtualNode events
            foreach (CustomTreeNode Node in ParentNode.Nodes)
            {
                if (Node.IsVurtualDirectory == false)
                {
                    // Hey! We are not at a virtual node. Let's fire away a
                    // DeleteNonVirtualNode handler
                    if (DeleteNonVirtualNode != null)
                        DeleteNonVirtualNode(this,
                            new DeleteNonVirtualNodeEventArgs((CInfoElementDescriptor)Node.Tag));
                }

                // Let's now go for decendants of this node
                OnDeleteNonVirtualNode(Node);
            }
        }

        #endregion
    }
}
