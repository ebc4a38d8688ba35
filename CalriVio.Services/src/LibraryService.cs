/*
 * Keeps a library of saved element models on disk. Each element is a folder under a shared
 * application-data directory, holding a file named after that folder with an .isel extension. The
 * constructor creates the directory if needed, reads every element folder into an in-memory
 * descriptor list, and then loads the virtual directory tree from its own file. The tree is
 * written back by SaveElementsVirtualDir and by the finalizer. AddElement, RemoveElement and
 * RenameElement keep the descriptor list and the folders in step, while name checks look only at
 * the folders on disk.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Model;
namespace CalriVio.Services {
    public class LibraryService : AbstractService, ILibraryService {
        private List<CInfoElementDescriptor> m_Elements = new List<CInfoElementDescriptor>();
        private CustomTreeNode m_ElementsVirtualDir = new CustomTreeNode();
        private string m_ElementsDir = String.Empty;
        private string m_ElementsVirtualDirFile = String.Empty;

        public LibraryService() {
            m_ElementsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "zalmeDor", "CalriVio") + Path.DirectorySeparatorChar;
            if (!System.IO.Directory.Exists(m_ElementsDir)) {
                System.IO.Directory.CreateDirectory(m_ElementsDir);
            }
            m_ElementsVirtualDirFile = Path.Combine(m_ElementsDir, "Directories.vdir");
            // Elements are loaded before the tree; each descriptor carries the VirtualDirID read
            // from its model file.
            LoadElements();
            LoadElementsVirtualDirs();
        }
        ~LibraryService() {
            SaveElementsVirtualDir();
        }
        #region ILibraryService Members
        /// <summary>
        /// Returns the service's own list, so callers that add or remove entries change what the
        /// service holds.
        /// </summary>
        public List<CInfoElementDescriptor> GetElements(){
            return m_Elements;
        }

        /// <summary>
        /// Creates the folder named after the model, or reuses an existing one, and saves the model
        /// there as &lt;name&gt;.isel; the descriptor is appended without checking for an entry
        /// with the same name.
        /// </summary>
        public CInfoElementDescriptor AddElement(IInfoBaseModel Model) {
            string elementDir = Path.Combine(m_ElementsDir, Model.ModelName);
            if (!System.IO.Directory.Exists(elementDir)) {
                System.IO.Directory.CreateDirectory(elementDir);
            }
            string elementFile = Path.Combine(elementDir, Model.ModelName + ".isel");
            CInfoElementDescriptor Return = new CInfoElementDescriptor();
            Return.DisplayName = Model.DisplayName;
            Return.ElementName = Model.ModelName;
            Return.FileName = elementFile;
            Return.Type = Model.Type;
            m_Elements.Add(Return);
            //Save Model
            Model.Save(elementFile);
            return Return;
        }

        /// <summary>
        /// Removes the descriptor from the list, then deletes the whole folder that holds its file,
        /// including anything else inside it; the folder is deleted even when the descriptor was
        /// not listed.
        /// </summary>
        public void RemoveElement(CInfoElementDescriptor ElementDescriptor) {
            if (m_Elements.Contains(ElementDescriptor)) {
                m_Elements.Remove(ElementDescriptor);
            }
            //Delete Directory
            FileInfo fInfo = new FileInfo(ElementDescriptor.FileName);
            if (System.IO.Directory.Exists(fInfo.DirectoryName)) {
                System.IO.Directory.Delete(fInfo.DirectoryName, true);
            }
        }
        /// <summary>
        /// Renames in two moves: the file inside the old folder is renamed first, then the folder
        /// is moved to the new name. For example, renaming Element 1 to Intro turns Element
        /// 1\Element 1.isel into Element 1\Intro.isel and then into Intro\Intro.isel. Returns false
        /// with nothing changed when the file is missing or cannot be loaded.
        /// </summary>
        public bool RenameElement(CInfoElementDescriptor ElementDescriptor, string Name) {
            FileInfo fInfo = new FileInfo(ElementDescriptor.FileName);
            if (!fInfo.Exists) {
                return false;
            }
            string elementDir = Path.Combine(m_ElementsDir, Name);
            string elementFile = Path.Combine(elementDir, Name + ".isel");
            // The model is loaded before anything moves, so a file that fails to load leaves the
            // disk as it was.
            IInfoBaseModel Model = GetElement(ElementDescriptor.FileName);
            if (Model == null) {
                return false;
            }
            fInfo.MoveTo(Path.Combine(fInfo.DirectoryName, Name + ".isel"));            
            System.IO.Directory.Move(fInfo.DirectoryName, elementDir);
            //Update Descriptor
            ElementDescriptor.FileName = elementFile;
            ElementDescriptor.ElementName = Name;
            //Update ModelName
            Model.ModelName = Name;
            //Save
            Model.Save(elementFile);
            // The loaded model is not kept, so its layout control, if any, is disposed here.
            if (Model is IInfoElement) {
                IInfoElement InfoElement = Model as IInfoElement;
                if (InfoElement.LayoutControl != null) {
                    InfoElement.LayoutControl.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Returns null for a missing file; otherwise it loads the model and calls Init on any
        /// non-null result before returning it.
        /// </summary>
        public IInfoBaseModel GetElement(string FileName) {
            if (!File.Exists(FileName)) {
                return null;
            }
            IInfoBaseModel Return = CInfoBaseModel.Load(FileName);
            if (Return != null) {
                Return.Init();
            }
            return Return;
        }

        /// <summary>
        /// Tries Element 1, Element 2 and so on, and returns the first name with no matching
        /// folder. For example, with folders Element 1 and element 2 it returns Element 3, because
        /// the check ignores case.
        /// </summary>
        public string GetNewElementName() {
            int Count = 1;
            string Propose = String.Format("Element {0}", Count);
            while (ElementNameExists(Propose)) {
                Propose = String.Format("Element {0}", ++Count);
            }
            return Propose;
        }
        /// <summary>
        /// Does the same search with the given prefix, so Chart gives Chart 1, Chart 2 and so on;
        /// the bare prefix itself is never returned.
        /// </summary>
        public string GetNewElementName(string Proposed) {
            int Count = 1;
            string Propose = String.Format("{0} {1}", Proposed, Count);
            while (ElementNameExists(Propose)) {
                Propose = String.Format("{0} {1}", Proposed, ++Count);
            }
            return Propose;
        }
        /// <summary>
        /// Checks existing folder names, not the in-memory list, ignoring case, since a file system
        /// that ignores it would take the name for the existing folder.
        /// </summary>
        public bool ElementNameExists(string ElementName) {
            DirectoryInfo di = new DirectoryInfo(m_ElementsDir);
            DirectoryInfo[] dis = di.GetDirectories();
            foreach (DirectoryInfo Dir in dis) {
                if (string.Equals(Dir.Name, ElementName, StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        public CustomTreeNode GetElementsVirtualDirs() {
            return m_ElementsVirtualDir;
        }
        #endregion
        /// <summary>
        /// Builds a descriptor for each subfolder that holds &lt;folder name&gt;.isel, taking
        /// ElementName from the model rather than the folder. Folders without that file are
        /// skipped. Any exception while loading drops that element without notice, including a file
        /// that is not an IInfoElement, because the as-cast then gives null.
        /// </summary>
        private void LoadElements() {
            DirectoryInfo di = new DirectoryInfo(m_ElementsDir);
            DirectoryInfo[] dis = di.GetDirectories();
            foreach (DirectoryInfo Dir in dis) {
                string elementFile = Path.Combine(Dir.FullName, Dir.Name + ".isel");
                if (File.Exists(elementFile)) {
                    try {
                        IInfoElement Element = CInfoBaseModel.Load(elementFile) as IInfoElement; //Load Descriptor
                        CInfoElementDescriptor Descriptor = new CInfoElementDescriptor();
                        Descriptor.ElementName = Element.ModelName;
                        Descriptor.FileName = elementFile;
                        Descriptor.Type = Element.Type;
                        Descriptor.VirtualDirID = Element.VirtualDirID;
                        m_Elements.Add(Descriptor);
                        Element.LayoutControl.Dispose();
                    }
                    catch (Exception) {
                    }
                }
            }
        }
        /// <summary>
        /// Without a saved file the tree stays the empty node created with the field; otherwise the
        /// node returned by Load replaces it.
        /// </summary>
        private void LoadElementsVirtualDirs() {
            if (!File.Exists(m_ElementsVirtualDirFile)) {
                return;
            }
            m_ElementsVirtualDir = m_ElementsVirtualDir.Load(m_ElementsVirtualDirFile);
        }
        /// <summary>
        /// Writes the tree to Directories.vdir in the library directory.
        /// </summary>
        public void SaveElementsVirtualDir() {
            m_ElementsVirtualDir.Save(m_ElementsVirtualDirFile);
        }
    }
}
