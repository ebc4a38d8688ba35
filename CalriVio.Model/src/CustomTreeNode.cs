using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


namespace CalriVio.Model
{
    [Serializable]
    public class CustomTreeNode : TreeNode, ISerializable
    {
        /// <summary>
        /// Fired when the GUID of a node that represents an item changes
        /// </summary>
        public event CustomTreeNodeGuidChangedHandler OnGuidChanged;

        // Guid holds the GUID of the node
        protected Guid m_Guid = Guid.Empty;

        // IsVurtualDirectory
        protected bool m_IsVurtualDirectory = true;

        /// <summary>
        /// constructor
        /// </summary>
        public CustomTreeNode()
            : base()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public CustomTreeNode(string text)
            : base(text)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomTreeNode(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_Guid = (Guid)info.GetValue("GUID", typeof(Guid));
            m_IsVurtualDirectory = (bool)info.GetValue("IsVurtualDirectory", typeof(bool));
            // Mono's TreeNode writes its children as "NumberOfChildren" and "Child-<i>" but reads
            // "ChildCount" and "children<i>", so they are read here under the names written.
            foreach (SerializationEntry entry in info)
                if (entry.Name == "NumberOfChildren")
                    for (int i = 0; i < (int)entry.Value; i++)
                        Nodes.Add((TreeNode)info.GetValue("Child-" + i, typeof(TreeNode)));
        }
        /// <summary>
        /// GUID of node
        /// </summary>
        public Guid GUID
        {
            get { return m_Guid; }
            set
            {
                m_Guid = value;
                // First check if this node represents an item.
                // We don't fire the event when a virtual dir changes its GUID
                if (IsVurtualDirectory == false &&
                    Tag != null && Tag is CInfoElementDescriptor)
                {
                    if (OnGuidChanged != null)
                        OnGuidChanged(this, new CustomTreeNodeGuidChangedEventArgs(Tag as CInfoElementDescriptor,
                                                                                   value));
                }
            }
        }

        public bool IsVurtualDirectory
        {
            get { return m_IsVurtualDirectory; }
            set { m_IsVurtualDirectory = value; }
        }

        /// <summary>
        /// Saves the tree structure (this node and its children)
        /// </summary>
        /// <param name="FileName">file to save in</param>
        public void Save(string FileName)
        {
            FileStream fs = null;
            try
            {
                // Make a clone of this node (and its children, subChildren, and so on).
                // This way, we save the clone, not the original node(s)
                CustomTreeNode TempNode = (CustomTreeNode)this.Clone();

                // Strip nodes that represent items, keeping only the virtual directories
                StripNodes(TempNode);

                // Open a file and serialize the object into it in binary format.
                fs = new FileStream(FileName, FileMode.Create);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fs, TempNode);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Loads the node store in the specified file (which must have been created with
        /// CustomTreeNode.Save(), previously).
        /// </summary>
        /// <param name="FileName">file to load from</param>
        /// <returns>the root nofde (the first node of the stored tree)</returns>
        public CustomTreeNode Load(string FileName)
        {
            FileStream fs = null;
            CustomTreeNode TheNode = null;
            try
            {
                fs = new FileStream(FileName,
                                    FileMode.Open, FileAccess.Read);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new CModelBinder();

                TheNode = (CustomTreeNode)formatter.Deserialize(fs);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return TheNode;
        }

        /// <summary>
        /// Clones this node and its children
        /// </summary>
        public override object Clone()
        {
            // Clone this node
            CustomTreeNode TheNode = (CustomTreeNode)base.Clone();

            // Copy the properties the base class does not clone
            TheNode.IsVurtualDirectory = this.IsVurtualDirectory;
            TheNode.GUID = this.GUID;

            return TheNode;
        }

        /// <summary>
        /// Serializes the node together with its GUID and virtual directory flag.
        /// </summary>
        /// <param name="si">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        protected override void Serialize(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
        {
            // Let base (serializable) class serialize
            base.Serialize(si, context);

            // Serialize the properties the base class does not know about
            si.AddValue("GUID", this.GUID);
            si.AddValue("IsVurtualDirectory", IsVurtualDirectory);
        }

        /// <summary>
        /// Routes the serialization through Serialize, so GUID and IsVurtualDirectory are written
        /// where TreeNode's own GetObjectData does not call it.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo si, StreamingContext context)
        {
            Serialize(si, context);
        }

        /// <summary>
        /// StripNodes
        /// </summary>
        private void StripNodes(CustomTreeNode CustomNode)
        {
            // When we delete a node from the collection, the collection changes, and
            // we get an exception. To overcome this issue, we save nodes to be deleted
            // into a temp collection, wich we traverse to delete the nodes
            List<CustomTreeNode> NodesToDelete = new List<CustomTreeNode>();

            // Retrieve the nodes to be deleted
            foreach (CustomTreeNode curChild in CustomNode.Nodes)
                if (curChild.IsVurtualDirectory)
                    StripNodes(curChild);
                else
                    NodesToDelete.Add(curChild);

            // Delete the pertinent nodes
            foreach (CustomTreeNode curNode in NodesToDelete)
                CustomNode.Nodes.Remove(curNode);            
        }
    }
}
