/*
 * Class-level attribute that pairs a layout name with the type to instantiate for it. oXWorkSpace
 * keeps these attributes, looks a type up by name and creates an instance of it.
 */
using System;

namespace PortalBuilder.IDE
{
    [AttributeUsage(AttributeTargets.Class)]
    public class WorkspaceLayoutAttribute : Attribute
    {
        #region public properties
        public string LayoutName
        {
            get{ return m_LayoutName; }
        }

        public Type LayoutType
        {
            get{ return m_LayoutType; }
        }
        #endregion
         
        #region private fields

        private Type m_LayoutType = null;
        private string m_LayoutName = "";

        #endregion
       
        #region public constructors
        /// <summary>
        /// Leaves the name empty and the type null.
        /// </summary>
        public WorkspaceLayoutAttribute()
        {}

        /// <summary>
        /// Chains to the parameterless constructor, then stores both values as given.
        /// </summary>
        public WorkspaceLayoutAttribute(string layoutName, Type layoutType) : this()
        {
            m_LayoutName = layoutName;
            m_LayoutType = layoutType;
        }
        #endregion
    }

}
