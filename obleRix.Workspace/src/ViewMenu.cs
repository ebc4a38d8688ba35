/*
 * Supplies the View menu, one checkable item per workspace pad, and a Layouts submenu. A pad item
 * finds its pad by the second-to-last segment of its backslash-ended path, syncs its check with
 * pad visibility each time the parent menu opens, and shows or hides the pad when run. Running a
 * layout item replaces the workspace layout with one created from the matching registration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PortalBuilder.Base;
using PortalBuilder.IDE;
using System.Drawing;
using obleRix.Workspace;
using CalriVio.Services;

namespace obleRix.Workspace   
{
    [oXMenuItem("PortalBuider\\MainMenu\\View\\", 2)]
    public class ViewMenu : AbstractMenuCommand
    {
        public ViewMenu()
        {
            m_Path = "PortalBuider\\MainMenu\\View\\";
            m_Index = 2;
            this.Text = CalriVio.Services.cydeNex.Language.GetString("STR_VIEW");
        }
        public override object Run()
        {
            return null;
        }
    }

    public class PadMenuItem : AbstractMenuCommand
    {
        IPadContent m_PadContent;
        /// <summary>
        /// Shared by all instances: each pad item built from a pad takes the next index, so items
        /// are numbered 0, 1, 2 in creation order.
        /// </summary>
        static int nextIndex = 0;

        public PadMenuItem()
        {
        }
        #region Cleanup
        ~PadMenuItem()
        {
            m_PadContent = null;
        }
        #endregion
        /// <summary>
        /// Setting the path re-resolves the pad from the name in the path and copies its icon, so a
        /// pad must be registered under that name.
        /// </summary>
        public override string Path
        {
            get
            {
                return base.Path;
            }
            set
            {
                base.Path = value;
                m_PadContent = GetPadContent();
                this.Icon = m_PadContent.Icon;
            }
        }
        public PadMenuItem(IPadContent padContent)
        {
            m_PadContent = padContent;
            // The Path setter replaces m_PadContent with the pad that the workspace returns for
            // this name, and it also sets Text from the path.
            Path = "PortalBuider\\MainMenu\\View\\" + padContent.PadName + "\\";
            Index = nextIndex++;
            Text = padContent.PadName;
        }

        /// <summary>
        /// Runs before the menu shows; the pad is looked up again, and the check reflects whether
        /// the current layout shows it.
        /// </summary>
        public override void OnParentPopup()
        {
            base.OnParentPopup();
            m_PadContent = GetPadContent();
            IsChecked = oXWorkSpace.WorkSpace.WorkspaceLayout.IsPadVisible(m_PadContent);
        }

        /// <summary>
        /// Uses the check set in OnParentPopup: an unchecked item shows the pad, and a checked item
        /// hides it.
        /// </summary>
        public override object Run()
        {
            if (IsChecked == false)
            {
                oXWorkSpace.WorkSpace.WorkspaceLayout.ShowPad(m_PadContent);
            }
            else
            {
                oXWorkSpace.WorkSpace.WorkspaceLayout.HidePad(m_PadContent);
            }

            return null;
        }

        private IPadContent GetPadContent()
        {
            string path = this.Path;
            string[] splitedPath = path.Split(new Char[] {'\\'});
            // The path ends with a backslash, so splitting "PortalBuider\MainMenu\View\Tasks\"
            // ends with an empty element, and "Tasks" is the one before it.
            string padName = splitedPath[splitedPath.Length - 2];
            Text = padName;
            return PortalBuilder.IDE.oXWorkSpace.WorkSpace.GetPadContent(padName);
        }
    }
    public class ViewLayoutsMenu : AbstractSubmenuBuilder
    {
        public ViewLayoutsMenu()
        {
            m_Path = "PortalBuider\\MainMenu\\View\\Layouts\\";
            m_Index = 3;
            this.m_Text = "Layouts";
        }

        public override object Run()
        {
            return null;
        }

        public override IMenuCommand[] BuildSubmenu(object owner)
        {
            List<IMenuCommand> subMenus = new List<IMenuCommand>();
            LayoutMenu menu;

            foreach (WorkspaceLayoutAttribute l in oXWorkSpace.Layouts)
            {
                menu = new LayoutMenu();
                // The trailing backslash lets LayoutMenu read the name back as the second-to-last
                // segment.
                menu.Path = Path + l.LayoutName + "\\";
                menu.Text = l.LayoutName;
                subMenus.Add(menu);
            }
            return subMenus.ToArray();
        }

        public class LayoutMenu : AbstractMenuCommand
        {
            public LayoutMenu()
            {
            }

            public override void OnParentPopup()
            {
                base.OnParentPopup();
                string path = this.Path;
                string[] splitedPath = path.Split(new Char[] { '\\' });
                string layoutName = splitedPath[splitedPath.Length - 2];
            }

            /// <summary>
            /// Finds the registration by name and installs a new layout created from it; an
            /// unmatched name leaves the current layout in place.
            /// </summary>
            public override object Run()
            {
                string path = this.Path;
                string[] splitedPath = path.Split(new Char[] { '\\' });
                string layoutName = splitedPath[splitedPath.Length - 2];

                WorkspaceLayoutAttribute layout = null;
                foreach (WorkspaceLayoutAttribute l in oXWorkSpace.Layouts)
                {
                    if (l.LayoutName == layoutName)
                    {
                        layout = l;
                        break;
                    }
                }
                if (layout != null)
                {
                    oXWorkSpace.WorkSpace.WorkspaceLayout = oXWorkSpace.Create(layout);
                }
                return null;
            }
        }

    }
}
