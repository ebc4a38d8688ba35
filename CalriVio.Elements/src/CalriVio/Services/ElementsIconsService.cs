/*
 * Holds one 24x24, 32-bit ImageList of element icons and a map from element type names to
 * positions in it, both filled once in the constructor. GetIndex and GetImage look a type name up
 * in that map, either passed directly or read from a model's Type, and GetIcon turns the image
 * found into an Icon. Indices from GetIndex refer to the list that GetImageList returns, so a
 * control bound to that list can use them.
 */
using System;
using System.Collections.Generic;

using CalriVio.Model;
using PortalBuilder.Base;

namespace CalriVio.Services
{
    using Properties = CalriVio.Elements.Properties;

    public class ElementsIconsService : AbstractService, IElementsIconsService
    {
        #region Fields
        private System.Windows.Forms.ImageList m_ImageList = new System.Windows.Forms.ImageList();
        /// <summary>
        /// Maps a type name to an image index. Each entry is added right after its image, so its
        /// value is Images.Count - 1 at that moment.
        /// </summary>
        private Dictionary<string, int> m_ModelIndexPair = new Dictionary<string, int>();
        #endregion

        #region Constructor
        public ElementsIconsService()
        {
            this.m_ImageList.ImageSize = new System.Drawing.Size(24, 24);
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;

            // Index 0 has no key; it is the image GetIndex falls back to for unknown types. The
            // keyed images below take indices 1 to 9 in this order, so adding an image without a
            // key, or before its partner Add, shifts every later index.
            this.m_ImageList.Images.Add(Properties.Resources.Library_32x32);
            this.m_ImageList.Images.Add(Properties.Resources.Folder_Docs);
            // Dictionary.Add throws if a name repeats, so each type name can be registered only
            // once.
            this.m_ModelIndexPair.Add(typeof(CustomTreeNode).Name, this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.Clock);
            this.m_ModelIndexPair.Add("ucClock", this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.Wallpaper);
            this.m_ModelIndexPair.Add("ucImage", this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.Sequence);
            this.m_ModelIndexPair.Add("ucInfoSequence", this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.Slide_Show);
            m_ModelIndexPair.Add("ucSlideShow", this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.Text);
            this.m_ModelIndexPair.Add("ucText", this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.Video);
            this.m_ModelIndexPair.Add("ucVideo", this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.Web);
            this.m_ModelIndexPair.Add("ucWebPage", this.m_ImageList.Images.Count - 1);

            this.m_ImageList.Images.Add(Properties.Resources.rssFeed);
            this.m_ModelIndexPair.Add("ucRSS", this.m_ImageList.Images.Count - 1);
        }
        #endregion

        #region Destructor
        ~ElementsIconsService()
        {
            this.m_ImageList.Dispose();
        }
        #endregion

        #region Public Methods
        public System.Windows.Forms.ImageList GetImageList()
        {
            return this.m_ImageList;
        }

        /// <summary>
        /// An unmapped type yields 0, the unkeyed first image, rather than an error. A null Model
        /// throws when its Type is read.
        /// </summary>
        public int GetIndex(IInfoBaseModel Model)
        {
            if (m_ModelIndexPair.ContainsKey(Model.Type))
                return m_ModelIndexPair[Model.Type];

            return 0;
        }

        /// <summary>
        /// A null Type makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public int GetIndex(string Type)
        {
            if (m_ModelIndexPair.ContainsKey(Type))
                return m_ModelIndexPair[Type];

            return 0;
        }

        /// <summary>
        /// Unlike GetIndex, an unknown type gives null here rather than the index-0 image.
        /// </summary>
        public System.Drawing.Image GetImage(IInfoBaseModel Model)
        {
            if (m_ModelIndexPair.ContainsKey(Model.Type))
            {
                int index = m_ModelIndexPair[Model.Type];
                return m_ImageList.Images[index];
            }
            return null;
        }

        public System.Drawing.Image GetImage(string Type)
        {
            if (m_ModelIndexPair.ContainsKey(Type))
            {
                int index = m_ModelIndexPair[Type];
                return m_ImageList.Images[index];
            }
            return null;
        }

        public System.Drawing.Icon GetIcon(IInfoBaseModel Model)
        {
            System.Drawing.Image oImage = GetImage(Model);
            if (oImage != null)
            {
                // The cast needs the stored image to be a Bitmap. When GetImage returns null, this
                // step is skipped and GetIcon returns null.
                IntPtr Hnd = ((System.Drawing.Bitmap)oImage).GetHicon();
                return System.Drawing.Icon.FromHandle(Hnd);
            }
            return null;
        }

        public System.Drawing.Icon GetIcon(string Type)
        {
            System.Drawing.Image oImage = GetImage(Type);
            if (oImage != null)
            {
                IntPtr Hnd = ((System.Drawing.Bitmap)oImage).GetHicon();
                return System.Drawing.Icon.FromHandle(Hnd);
            }
            return null;
        }
        #endregion
    }
}
