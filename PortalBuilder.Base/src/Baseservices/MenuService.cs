/*
 * Keeps a registry of menu commands, each a backslash-separated path, a command type and a sort
 * index, and builds WinForms menu trees from it. BuildMenu sorts the registry by index, takes the
 * entries below a path, and FindAllSubPaths reduces them to the names of the immediate children.
 * For each child, BuildSubItems finds the exact entry, CreateMenuItem instantiates its type
 * through Activator, lets the IMenuFactory make the ToolStripMenuItem and recurses into its
 * drop-down. AddMenuItem then places the item, with optional separators. InitilizeService installs
 * the CMenuFactory, so it must run before any menu is built.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;


namespace PortalBuilder.Base.Baseservices
{
	/// <summary>
	/// Summary description for MenuService.
	/// </summary>
	public class MenuService : AbstractService, IMenuService
	{
        /// <summary>
        /// One registry entry; CompareTo orders entries by Index alone and treats non-entries as
        /// equal.
        /// </summary>
        internal class MenuCommandItem : IComparable
        {
            private string m_Path;
            private Type m_Type;
            private int m_Index;
            

            public MenuCommandItem(string path, Type type, int index)
            {
                m_Path = path;
                m_Type = type;
                m_Index = index;
            }

            public string Path
            {
                get
                {
                    return m_Path;
                }
            }

            public Type Type
            {
                get
                {
                    return m_Type;
                }
            }

            public int Index
            {
                get
                {
                    return m_Index;
                }
            }

            #region IComparable Members

            public int CompareTo(object obj)
            {
                if (obj is MenuCommandItem)
                {
                    return this.Index.CompareTo((obj as MenuCommandItem).Index);
                }
                return 0;
            }
            #endregion
        }

        /// <summary>
        /// ArrayList of MenuCommandItem that is also its own IComparer, so Sort orders entries by
        /// Index.
        /// </summary>
        internal class MenuCommandCollection:ArrayList,IComparer
        {
           
            public MenuCommandCollection()
                : base()
            {
                
            }

            public int Add(MenuCommandItem menuItem)
            {
                return base.Add(menuItem );
            }
            /// <summary>
            /// Returns every descendant of path, not only direct children, sorted by Index. Because
            /// stored paths end in a backslash, "File\" matches "File\Save\" and
            /// "File\Open\Recent\" but not "Filer\", and the parent "File\" itself is left out.
            /// </summary>
            public MenuCommandCollection FindMenuCommandsByParentPath(string path)
            {
                MenuCommandCollection col = new MenuCommandCollection();
                foreach (MenuCommandItem mItem in this)
                {
                    if (mItem.Path.StartsWith(path) && mItem.Path != path)
                    {
                        col.Add(mItem);
                    }
                }
                col.Sort();
                return col;
            }

            public MenuCommandItem FindMenuCommandByPath(string path)
            {
                foreach (MenuCommandItem mItem in this)
                {
                    if (mItem.Path == path)
                    {
                        return mItem;
                    }
                }
                return null;
            }

            /// <summary>
            /// Reduces entries to the distinct names of direct children, in the order they first
            /// appear. With path "File\": "File\Open\" leaves "Open\" (one backslash) and yields
            /// "Open"; "File\Open\Recent\" leaves two backslashes and is skipped. A deeper entry
            /// therefore appears only if its parent path is registered as well.
            /// </summary>
            public ArrayList FindAllSubPaths(string path)
            {
                ArrayList resultCol = new ArrayList();
                if (!path.EndsWith("\\"))
                {
                    path += "\\";
                }

                string strPath = string.Empty;
                int path1Index = 0;
                int path2Index = 0;
                int endIndex = 0; 
                foreach (MenuCommandItem mItem in this)
                {
                    strPath = mItem.Path;
                    // Assumes every entry begins with path; BuildMenu only calls this on the
                    // filtered result of FindMenuCommandsByParentPath.
                    strPath = strPath.Substring(path.Length);
                    path1Index = strPath.IndexOf("\\");
                    path2Index = strPath.LastIndexOf("\\");
                    if (path1Index == path2Index)
                    {
                        endIndex = strPath.IndexOf("\\");
                        if (endIndex > 0)
                        {
                            strPath = strPath.Substring(0, endIndex);
                        }
                        else
                        {
                            strPath = string.Empty;
                        }
                        if (!resultCol.Contains(strPath))
                        {
                            resultCol.Add(strPath);
                        }
                    }
                }
                return resultCol;
            }

            /// <summary>
            /// ArrayList.Sort is not stable, so entries with equal Index have no fixed order.
            /// </summary>
            public void Sort()
            {
                this.Sort(this);
            }

            #region IComparer Members

            public int Compare(object x, object y)
            {
                if (x is MenuCommandItem && y is MenuCommandItem)
                {
                    MenuCommandItem item1 = x as MenuCommandItem;
                    MenuCommandItem item2 = y as MenuCommandItem;
                    return item1.CompareTo(item2);
                }
                return 0;
            }


            #endregion
        }

        /// <summary>
        /// Set by InitilizeService; the build methods reach the factory, which is null until then.
        /// </summary>
        private IMenuFactory m_MenuFactory;
        private const string MAIN_MENU="MainMenu";
        private MenuCommandCollection m_MenuCommandItems;

		public MenuService()
		{
            m_MenuCommandItems = new MenuCommandCollection();
		}

        /// <summary>
        /// Gets or sets whenever Manue service IMenuFactory create to create 
        /// menus or menu items
        /// </summary>
        public IMenuFactory MenuFactory
        {
            get
            {
                return m_MenuFactory;
            }
            set
            {
                m_MenuFactory = value;
            }
        }


        /// <summary>
        /// Initilize Serive
        /// </summary>
        /// <param name="config"></param>
        public override void InitilizeService(ConfigCollection config)
        {
            base.InitilizeService(config);
            this.m_MenuFactory = new CMenuFactory();
        }        

        /// <summary>
        /// Each AddMenuCommand overload appends a trailing backslash so that every stored path ends
        /// with one, which the prefix and segment logic relies on. Duplicate paths are not
        /// rejected; lookups return the first match.
        /// </summary>
        public void AddMenuCommand(string path, Type type, int index)
        {
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            MenuCommandItem newItem = new MenuCommandItem(path, type, index);

            m_MenuCommandItems.Add(newItem);
        }

        public void AddMenuCommand(string path, IMenuCommand iMenuCommand)
        {
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            // Only the type and index are kept; the given instance is discarded and a fresh one is
            // made through Activator when a menu is built, so the type needs a public
            // parameterless constructor.
            MenuCommandItem newItem = new MenuCommandItem(path, iMenuCommand.GetType(), iMenuCommand.Index);

            m_MenuCommandItems.Add(newItem);
        }
        public void AddMenuCommand(oXMenuItemAttribute menuAttribute, Type type)
        {
            string path = menuAttribute.Path;
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

           
            MenuCommandItem newItem = new MenuCommandItem(path, type, menuAttribute.Index );

            m_MenuCommandItems.Add(newItem);

        }

        /// <summary>
        /// Registers every type in the assembly that carries oXMenuItemAttribute, once per
        /// attribute. An exception, for example from GetTypes, ends the scan, but entries added
        /// before it stay registered.
        /// </summary>
        public void AddMenuCommand(Assembly asm)
        {
            try
            {
                foreach (Type type in asm.GetTypes())
                {

                    oXMenuItemAttribute[] oxMenuItemAttributes = (oXMenuItemAttribute[])type.GetCustomAttributes(
                        typeof(oXMenuItemAttribute), false);
                    if (oxMenuItemAttributes != null)
                    {
                        foreach (oXMenuItemAttribute ma in oxMenuItemAttributes)
                        {
                            AddMenuCommand(ma, type);
                        }
                    }
                }
            }
            catch
            {

            }
        }



        public MenuStrip BuildMainMenu(string path)
        {
            MenuStrip menu = new MenuStrip();
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            // Main menu items get a null owner, while context menu items get the caller's owner.
            this.BuildMenu(path, menu.Items,null);

            return menu;

        }

        public ContextMenuStrip BuildContexMenu(string path, object owner)
        {
           
            return BuildCommandContexMenu(path, owner);
        }

        private ContextMenuStrip BuildCommandContexMenu(string path, object owner)
        {
           
            ContextMenuStrip contexMenu = this.MenuFactory.CretateContexMenu();
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
             
             this.BuildMenu(path, contexMenu.Items, owner);
            return contexMenu;
        }

        public void ShowContextMenu(string path, object owner, Control parentControl,Point point)
        {
            ContextMenuStrip cxm = null;
            try
            {
                cxm = this.BuildContexMenu(path, owner);
                if (cxm != null)
                {
                    System.GC.KeepAlive(cxm);
                    cxm.Show(parentControl, point);
                }
                
                
            }
            catch(Exception ex)
            {

                throw (ex);
            }
        }

        public void ShowContextMenu(string path, object owner, Control parentControl)
        {
            // Default position is the control's left edge, halfway down: a control 40 pixels high
            // gives (0, 20).
            Point point = new Point(0,parentControl.Height/2);
            ShowContextMenu(path, owner, parentControl, point);
        }

        /// <summary>
        /// Exact string match with no normalization, so the path must include the trailing
        /// backslash. A new command instance is created on each call.
        /// </summary>
        public IMenuCommand FindMenuCommandByPath(string path)
        {
            IMenuCommand menuCommand = null;
            MenuCommandItem menuItem =  m_MenuCommandItems.FindMenuCommandByPath(path);
            if(menuItem != null)
            {
                
                menuCommand = (IMenuCommand)Activator.CreateInstance(menuItem.Type);
            }
            return menuCommand;
        }

        private void BuildMenu(string path, ToolStripItemCollection MenuItems, object owner)
        {
            // The whole registry is resorted on every level of the recursive build.
            m_MenuCommandItems.Sort();
            MenuCommandCollection mcal = m_MenuCommandItems.FindMenuCommandsByParentPath(path);
            if (mcal != null)
            {
                ToolStripMenuItem mi;
                foreach (string subPath in mcal.FindAllSubPaths(path))
                {
                    // For example, "File\" + "Open" gives "File\Open", to which BuildSubItems
                    // appends the backslash before the exact lookup.
                    mi = BuildSubItems(path + subPath, mcal,  MenuItems, owner);
                    AddMenuItem(mi, MenuItems);
                }
            }
        }

        private ToolStripMenuItem BuildSubItems(string parentPath,
            MenuCommandCollection commandMenuItems, ToolStripItemCollection MenuItems, object owner)
        {
            ToolStripMenuItem mi = null;

            if (commandMenuItems == null || commandMenuItems.Count == 0)
            {
                return null;
            }

            if (!parentPath.EndsWith("\\"))
            {
                parentPath += "\\";
            }

            MenuCommandItem mci = commandMenuItems.FindMenuCommandByPath(parentPath);

            if (mci != null)
            {
                mi = CreateMenuItem(mci, owner, parentPath);
                if (mi != null)
                {
                    // Recurses with the child's path, so the drop-down is filled from the entries
                    // below it.
                    BuildMenu(parentPath, mi.DropDownItems, owner);
                }
            }

            return mi;
        }

        private ToolStripMenuItem CreateMenuItem(MenuCommandItem menuCommand, object owner, string path)
        {
            return CreateMenuItem(menuCommand.Type, owner, path);

        }
        private ToolStripMenuItem CreateMenuItem(Type type, object owner, string path)
        {
            IMenuCommand mc = (IMenuCommand)Activator.CreateInstance(type);
            return CreateMenuItem(mc, owner, path);
        }
        private ToolStripMenuItem CreateMenuItem(IMenuCommand menuCommand, object owner, string path)
        {
            ToolStripMenuItem mi = null;
            // Path and Owner are set before the factory call so the created item can read them.
            menuCommand.Path = path;
            menuCommand.Owner = owner;

            mi = this.MenuFactory.CreateMenuItem(menuCommand);
            
            if (menuCommand is ISubmenuBuilder)
            {
                IMenuCommand[] subMenu = (menuCommand as ISubmenuBuilder).BuildSubmenu(owner);
                if (subMenu != null)
                {
                    ToolStripMenuItem handlerToolStrip;
                    foreach (IMenuCommand subhandler in subMenu)
                    {
                        // Items built dynamically get a null owner and their own Path, and are
                        // added directly, without the placement and separator handling of
                        // AddMenuItem.
                        handlerToolStrip = CreateMenuItem(subhandler, null, subhandler.Path);
                        mi.DropDownItems.Add(handlerToolStrip);
                    }
                }
            }

            return mi;
        }


        /// <summary>
        /// Assumes the factory's item is itself an IMenuCommand. If an item with the same Path
        /// already exists anywhere in menuItems, the new item goes into that item's drop-down;
        /// otherwise it is appended at this level. Adding the text "-" makes ToolStrip insert a
        /// separator.
        /// </summary>
        private void AddMenuItem(ToolStripMenuItem mi, ToolStripItemCollection menuItems)
        {
            if (mi == null)
            {
                return;
            }

            IMenuCommand mc = (mi as IMenuCommand);
            ToolStripMenuItem subMi = FindCommandMenuItemByPath(mc.Path, menuItems);
            if (subMi != null)
            {
                if (mc.BeginSeparator)
                {
                    subMi.DropDownItems.Add("-");
                }
                if (subMi.DropDownItems.Count <= mc.Index)
                {
                    subMi.DropDownItems.Add(mi);
                }
                else
                {
                    subMi.DropDownItems.Add(mi);
                }
                if (mc.EndSeparator)
                {
                    subMi.DropDownItems.Add("-");
                }
            }
            else
            {
                if (mc.BeginSeparator)
                {
                    MenuFactory.CreateSeparator();
                    menuItems.Add("-");
                }
                menuItems.Add(mi);
                if (mc.EndSeparator)
                {
                    MenuFactory.CreateSeparator();
                    menuItems.Add("-");
                }

            }
        }

        /// <summary>
        /// Depth-first search that returns the first IMenuCommand item with a matching Path. It
        /// descends only into items that implement IMenuCommand, so separators and other items are
        /// skipped.
        /// </summary>
        private ToolStripMenuItem FindCommandMenuItemByPath(string path, ToolStripItemCollection menuItems)
        {
            if (menuItems != null)
            {
                foreach (ToolStripItem item in menuItems)
                {
                    ToolStripMenuItem mi = item as ToolStripMenuItem;
                    if (mi is IMenuCommand)
                    {
                        if ((mi as IMenuCommand).Path == path)
                        {
                            return mi;
                        }
                        else
                        {
                            ToolStripMenuItem found = FindCommandMenuItemByPath(path, mi.DropDownItems);
                            if (found != null) return found;
                        }
                    }
                }
            }
            return null;
        }
	}
}
