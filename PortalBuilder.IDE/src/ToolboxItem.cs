/*
 * Default toolbox entry: it stores display data set after construction and builds objects of the
 * Type given to its constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    public class ToolboxItem : IToolboxItem 
    {
        #region Private
        /// <summary>
        /// Set only in the constructor; CreateInstance, IsTypeOf and Type all read it.
        /// </summary>
        private Type m_Type;
        private Bitmap m_Icon;
        private string m_Title = "";
        private string m_Group = "";
        private string m_Tooltip = "";
        /// <summary>
        /// Title, group and tooltip start empty and the item starts enabled; Icon stays null until
        /// set.
        /// </summary>
        private bool m_IsEnabled = true;
        #endregion

        #region Constructors

        public ToolboxItem(Type type)
        {
            m_Type = type;
        }
        #endregion

        #region Public Members

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public Bitmap Icon
        {
            get { return m_Icon; }
            set { m_Icon = value; }
        }

        public string Group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }

        /// <summary>
        /// Settable here, although the interface exposes only a getter.
        /// </summary>
        public string ToolTip
        {
            get { return m_Tooltip; }
            set { m_Tooltip = value; }
        }

        public Type Type
        {
            get{return m_Type;}
        }

        /// <summary>
        /// Calls the public parameterless constructor through Activator; a type without one throws
        /// MissingMethodException.
        /// </summary>
        public object CreateInstance()
        {
            return Activator.CreateInstance(m_Type);
        }

        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
            set
            {
                m_IsEnabled = value;
            }
        }
        #endregion

        /// <summary>
        /// IsSubclassOf is strict. The item's own type gives false, and so does an interface the
        /// type implements.
        /// </summary>
        public bool IsTypeOf(Type type)
        {
            return m_Type.IsSubclassOf(type);
        }
    }
}
