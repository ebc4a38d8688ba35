/*
 * Finds, parses and loads addins. PortalAddingManager hands out one shared
 * DefaultPortalAddinManager, created lazily under a lock. ReadAddins walks AddinPath and its
 * subfolders for files with the addin extension, parses each XML descriptor into a PixelAddin
 * holding lists of required and runtime assembly paths, and adds it to Addins. BuildAddins must
 * run after that: for each addin it first registers the required assemblies in a static name-keyed
 * table that the AppDomain's AssemblyResolve handler serves from, then loads the runtime
 * assemblies and calls BildItems on every AddinAttribute they carry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace PortalBuilder.Base
{
    /// <summary>
    /// A static class that serves for addings
    /// loading
    /// </summary>
    public class PortalAddingManager
    {
        /// <summary>
        /// Shared by every caller of Manager; it is assigned only once, inside the lock.
        /// </summary>
        private static IPortalAddinManager m_AddinManager = null;
        private static Object lockObj = new Object();
        private PortalAddingManager()
        {
        }

        /// <summary>
        /// AdinManager. Lazy initializing of Manager object
        /// </summary>
        public static IPortalAddinManager Manager
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each creating a
                // manager.
                if (m_AddinManager == null)
                {
                    lock (lockObj)
                    {
                        if (m_AddinManager == null)
                            m_AddinManager = new DefaultPortalAddinManager();
                    }
                }
                return m_AddinManager;
            }
        }
    }
    /// <summary>
    /// Internal providr implementation
    /// </summary>
    internal class DefaultPortalAddinManager : IPortalAddinManager
    {
        /// <summary>
        /// Stored without the dot; ReadAddins prefixes "*." to form the search mask, e.g.
        /// "*.pbaddin".
        /// </summary>
        private String m_AddingExtension = "pbaddin";
        private String m_AddinPath = "";
        private ArrayList m_Addins = new ArrayList();
        private List<String> m_SkipDirectories = new List<String>();
        /// <summary>
        /// Static, so assemblies registered by any instance are visible to the static
        /// AssemblyResolve handler.
        /// </summary>
        private static RuntimeAssembliesCollection m_RuntimeAssemblies = new RuntimeAssembliesCollection();

        public DefaultPortalAddinManager()
        {
            // Defaults the search root to the application's base folder and hooks two process-wide
            // events; both handlers are static methods, so the delegates hold no reference to this
            // instance.
            m_AddinPath = AppDomain.CurrentDomain.BaseDirectory;
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }
        #region IPortalAddinManager Members
        /// <summary>
        /// Addin extension e.g. .pbaddin
        /// </summary>
        public string AddinExtension
        {
            get
            {
                return m_AddingExtension;
            }
            set
            {
                m_AddingExtension = value;
            }
        }
        /// <summary>
        /// Path where addins are stored
        /// </summary>
        public string AddinPath
        {
            get
            {
                return m_AddinPath;
            }
            set
            {
                m_AddinPath = value;
            }
        }
        /// <summary>
        /// A collection of addins
        /// </summary>
        public ArrayList Addins
        {
            get
            {
                return m_Addins;
            }
        }

        /// <summary>
        /// Directories that will be skipped
        /// </summary>
        public List<String> SkipDirectories
        {
            // Entries are compared with a folder's own name, not its full path, so an entry skips
            // every folder with exactly that name at any depth.
            get { return this.m_SkipDirectories; }
        }

        /// <summary>
        /// Reads addins from addin folder
        /// </summary>
        public void ReadAddins()
        {
            SendMessage(String.Format("Reading addins"));
            // A missing folder is not an error: nothing is read, and Addins stays as it was.
            if (Directory.Exists(m_AddinPath))
            {
                SendMessage(String.Format("Searching for addin files"));
                string ext = "*." + m_AddingExtension;
                StringCollection files = new StringCollection();
                this.SearchDirectory(m_AddinPath, ext, files, true);
                PixelAddin addin;
                foreach (string file in files)
                {
                    SendMessage(String.Format("Loading addin: {0}", Path.GetFileName(file)));
                    // A descriptor that fails to parse throws out of ReadAddins, so the files
                    // after it are not read; a null result only comes back when the file is gone
                    // by the time it is loaded.
                    addin = LoadAddinFromXml(file);
                    if (addin != null)
                    {
                        // Each call appends, so reading twice adds every addin again; the list is
                        // re-sorted after each addition using the addins' default ordering.
                        m_Addins.Add(addin);
                        //add to collection and sort
                        m_Addins.Sort();
                    }
                }
            }
        }
        /// <summary>
        /// Build all  found  addins
        /// </summary>
        public void BuildAddins()
        {
            Int32 loop = 2;
            // Works on a copy of Addins, so the enumeration is not affected if Addins changes
            // while the addins build.
            ArrayList addins = new ArrayList(this.Addins);
            while (loop >= 0)
            {
                ArrayList currAddins = new ArrayList(addins);
                addins.Clear();
                foreach (PixelAddin item in currAddins)
                {
                    try
                    {
                        SendMessage(String.Format("Building addin: {0}", item.Name));
                        // Required assemblies are registered before the runtime ones load, so
                        // references from a runtime assembly can be resolved through the
                        // AssemblyResolve handler.
                        this.BuildRequires(item);
                        this.BuildRuntime(item);
                    }
                    catch (Exception ex)
                    {
                        // The first failing addin stops the whole build; the new exception carries
                        // the addin name and the inner message but not the inner exception itself.
                        throw new Exception(String.Format("Error loading addin:{0}\nError:\n{1}", item.Name, ex.Message));
                    }
                }
                --loop;
            }
        }
        /// <summary>
        /// Loads Requied Assemblies 
        /// Thought Reresolve event
        /// </summary>
        /// <param name="pAddin"></param>
        private void BuildRequires(PixelAddin pAddin)
        {
            try
            {
                foreach (string file in pAddin.Requires.RequiresAssemblies)
                {
                    // The table key is the bare file name, e.g. "Addins\Foo\Lib.Core.dll" gives
                    // "Lib.Core", which matches the simple name that ResolveAssembly extracts.
                    string key = Path.GetFileNameWithoutExtension(file);

                    if (File.Exists(file))
                    {
                        Assembly asm = Assembly.LoadFile(file);
                        // Add ignores a key that is already present, so the first addin to
                        // register a name wins.
                        m_RuntimeAssemblies.Add(key, asm);
                    }
                    //File file exists addd to runtime assembly collection
                    //otherwise assume that Assembly can be resolved by .NET probing
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads all addins ie Runtime assamblies
        /// ccall the Build function instance
        /// </summary>
        /// <param name="pAddin"></param>
        private void BuildRuntime(PixelAddin pAddin)
        {
            try
            {

                foreach (string file in pAddin.Runtime.RuntimeAssemblies)
                {
                    // Unlike a required assembly, a missing runtime assembly is an error.
                    if (!File.Exists(file))
                    {
                        throw new FileNotFoundException(file);
                    }
                    Assembly asm = Assembly.LoadFile(file);
                    AssemblyName asmName = AssemblyName.GetAssemblyName(file);
                    // Loads the same assembly a second time, this time by its assembly name
                    // through the AppDomain.
                    AppDomain.CurrentDomain.Load(asmName);
                    //find classes that require build
                    if (IsAddinAssembly(asm))
                    {
                        // Only assemblies that carry AddinAttribute get their items built, with
                        // one BildItems call for each attribute instance on the assembly.
                        AddinAttribute[] attrs = (AddinAttribute[])asm.GetCustomAttributes(typeof(AddinAttribute), true);
                        if (attrs != null)
                        {
                            foreach (AddinAttribute ad in attrs)
                            {
                                ad.BildItems();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region MsgSenderMember
        public event SendMessageEventHandler OnSendMessage;

        public void SendMessage(string msg)
        {
            if (OnSendMessage != null)
            {
                // Handlers are called one at a time and any exception is swallowed, so a failing
                // listener stops neither the other listeners nor the addin loading.
                Delegate[] inv = OnSendMessage.GetInvocationList();
                if (inv == null)
                    return;
                foreach (Delegate item in inv)
                {
                    try
                    {
                        SendMessageEventHandler handler = item as SendMessageEventHandler;
                        handler(msg);
                    }
                    catch
                    { }
                }
            }
        }
        #endregion

        private PixelAddin LoadAddinFromXml(string addinFile)
        {
            PixelAddin addin = null;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, the parser does not fetch external resources, such as DTDs,
            // that the descriptor references.
            xmlDoc.XmlResolver = null;
            try
            {
                if (!File.Exists(addinFile))
                    return null;
                addin = new PixelAddin();
                try
                {
                    xmlDoc.Load(addinFile);
                    // The root element must be AddIn and all four attributes are required: a
                    // missing one makes SelectSingleNode return null, the Value access throws, and
                    // the catch reports the file as invalid.
                    addin.Name = xmlDoc.SelectSingleNode("AddIn/@Name").Value;
                    addin.Author = xmlDoc.SelectSingleNode("AddIn/@Author").Value;
                    addin.Version = xmlDoc.SelectSingleNode("AddIn/@Version").Value;
                    addin.Description = xmlDoc.SelectSingleNode("AddIn/@Description").Value;
                    // FilePath is set before the child elements are read because
                    // AddRequiresAssemblies takes its base folder from it.
                    addin.FilePath = addinFile;
                }
                catch
                {
                    throw new Exception("Invalid addin file!\n" + addinFile);
                }
                XmlElement el;
                foreach (object item in xmlDoc.DocumentElement.ChildNodes)
                {
                    if (item is XmlElement)
                    {
                        el = (XmlElement)item;
                        // Only Runtime and Requires children are used; other element names and
                        // non-element nodes such as comments are ignored.
                        switch (el.Name)
                        {
                            case "Runtime":
                                AddRuntimeLibraries(addin, Path.GetDirectoryName(addinFile), el);
                                break;
                            case "Requires":
                                AddRequires(addin, el);
                                break;
                        }
                    }
                }
            }
            catch (Exception x)
            {
                addin = null;
                throw x;
            }
            finally
            {
                xmlDoc = null;
            }
            return addin;
        }

        private void AddRuntimeLibraries(PixelAddin pAddin, String path, XmlElement el)
        {
            XmlElement importEl;
            String file;
            foreach (object item in el.ChildNodes)
            {
                if (item is XmlElement)
                {
                    importEl = (XmlElement)item;
                    // Every child element of Runtime needs an assembly attribute; one without it
                    // aborts the whole descriptor.
                    if (importEl.Attributes["assembly"] == null)
                    {
                        throw new Exception(String.Format("One import node has no assembly attribute defined."));
                    }
                    file = importEl.Attributes["assembly"].InnerText;
                    // Paths are relative to the descriptor's folder: "Foo.dll" next to
                    // C:\App\Addins\Foo\foo.pbaddin becomes C:\App\Addins\Foo\Foo.dll, while
                    // Path.Combine keeps an absolute path unchanged.
                    pAddin.Runtime.RuntimeAssemblies.Add(Path.Combine(path, file));
                }
            }
        }

        private Boolean IsAddinAssembly(Assembly asm)
        {
            return Attribute.IsDefined(asm, typeof(AddinAttribute), true);
        }

        private void SearchDirectory(string directory, string filemask, StringCollection collection, bool searchSubdirectories)
        {
            try
            {
                // Files in this folder are collected before its subfolders are visited, so results
                // come in depth-first order.
                string[] files = Directory.GetFiles(directory, filemask);
                foreach (string filepath in files)
                    collection.Add(filepath);
                if (searchSubdirectories)
                {
                    string[] subdirectorys = Directory.GetDirectories(directory);
                    foreach (string subdir in subdirectorys)
                    {
                        String dirName = Path.GetFileName(subdir);
                        // Skipping a folder also skips everything beneath it.
                        if (!this.SkipDirectories.Contains(dirName))
                            this.SearchDirectory(subdir, filemask, collection, searchSubdirectories);
                    }
                }
            }
            catch (Exception x)
            {
                // An unreadable folder shows an error box and the search goes on with its
                // siblings; files already collected are kept.
                MessageBox.Show("Can't access directory " + directory + " reason:\n" + x.ToString(),
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void AddRequires(PixelAddin pAddin, XmlElement el)
        {
            XmlElement reqEl;
            foreach (object item in el.ChildNodes)
            {
                if (item is XmlElement)
                {
                    reqEl = (XmlElement)item;
                    // Only the Assemblies child of Requires is read; any other child is ignored.
                    switch (reqEl.Name)
                    {
                        case "Assemblies":
                            AddRequiresAssemblies(pAddin, reqEl);
                            break;
                    }

                }
            }
        }

        private void AddRequiresAssemblies(PixelAddin pAddin, XmlElement el)
        {
            XmlElement importEl;
            String file, path;
            foreach (object item in el.ChildNodes)
            {
                if (item is XmlElement)
                {
                    importEl = (XmlElement)item;
                    if (importEl.Attributes["assembly"] == null)
                    {
                        throw new Exception(String.Format("One import node has no assembly attribute defined."));
                    }
                    file = importEl.Attributes["assembly"].InnerText;
                    // Required assemblies resolve against the descriptor's folder, taken from
                    // FilePath, which is the same base the runtime assemblies use.
                    path = Path.GetDirectoryName(pAddin.FilePath);
                    pAddin.Requires.RequiresAssemblies.Add(Path.Combine(path, file));
                }
            }
        }
        /// <summary>
        /// Resolves requred assembies for manager
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            return m_RuntimeAssemblies.ResolveAssembly(args);
        }
        /// <summary>
        /// Wraps exception that occured inside a thread
        /// Helps during the addin loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Application_ThreadException(Object sender, ThreadExceptionEventArgs e)
        {
            // Rethrows each unhandled UI-thread exception wrapped in a new exception, with the
            // original as the inner exception.
            throw new Exception("ThreadException", e.Exception);
        }
    }

    /// <summary>
    /// Custom hashtable that holds required referenciable 
    /// Runtime assembllies       
    /// </summary>
    internal class RuntimeAssembliesCollection
    {
        private Hashtable m_Assemblies = new Hashtable();
        public RuntimeAssembliesCollection()
        {
        }
        public void Add(string asmName, Assembly asm)
        {
            // A duplicate name is ignored rather than replacing the stored assembly.
            if (!m_Assemblies.ContainsKey(asmName))
                m_Assemblies.Add(asmName, asm);
        }
        public Assembly this[string asmName]
        {
            get
            {
                // An unknown name gives null, which the AssemblyResolve handler passes back as
                // unresolved.
                return m_Assemblies[asmName] as Assembly;
            }
        }
        public Assembly ResolveAssembly(ResolveEventArgs args)
        {
            // Satellite resource requests get null. For other requests, the simple name before the
            // first comma is looked up, e.g. "Lib.Core, Culture=neutral, PublicKeyToken=null"
            // looks up "Lib.Core".
            if (args.Name.IndexOf(".resources,") < 0)
            {
                string asmName = args.Name.Split(new char[] { ',' })[0];
                return this[asmName];
            }
            return null;
        }
    }
}
