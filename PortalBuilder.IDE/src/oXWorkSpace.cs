/*
 * Static registry for one workspace and the known layouts. SetWorkSpace stores the workspace that
 * WorkSpace returns, which is null until then. Layout attributes are kept in the order added.
 * Create finds a layout by name and instantiates its type through a parameterless constructor.
 */
using System;
using System.Collections.Generic;

namespace PortalBuilder.IDE
{
    public sealed class oXWorkSpace
    {
        private static IWorkspace m_WorkSapce = null;
        private static List<WorkspaceLayoutAttribute> m_Layouts = new List<WorkspaceLayoutAttribute>();

        private oXWorkSpace()
        {

        }

        public static void SetWorkSpace(IWorkspace workSpace)
        {
            m_WorkSapce = workSpace;
        }

        public static IWorkspace WorkSpace
        {
            get { return m_WorkSapce; }
        }

        /// <summary>
        /// Returns the live list, so entries added here directly are also found by Create.
        /// </summary>
        public static List<WorkspaceLayoutAttribute> Layouts
        {
            get { return m_Layouts; }

        }

        /// <summary>
        /// No duplicate check; with two entries of the same name, Create uses the first one added.
        /// </summary>
        public static void AddLayout(WorkspaceLayoutAttribute layoutAttribute)
        {
            m_Layouts.Add(layoutAttribute);
        }

        /// <summary>
        /// Looks up by the attribute's name, not its own LayoutType. An attribute never added gives
        /// null, and an earlier entry with the same name wins.
        /// </summary>
        public static IWorkspaceLayout Create(WorkspaceLayoutAttribute layoutAttribute)
        {
            return  Create(layoutAttribute.LayoutName);
        }

        public static IWorkspaceLayout Create(string layoutName)
        {
            foreach (WorkspaceLayoutAttribute wla in Layouts)
            {
                if (wla.LayoutName == layoutName)
                {
                    // Needs a public parameterless constructor. The cast throws
                    // InvalidCastException when the type does not implement IWorkspaceLayout.
                    return (IWorkspaceLayout)Activator.CreateInstance(wla.LayoutType);
                }
            }
            // Null means no layout with that name is registered.
            return null;
        }
    }
}
