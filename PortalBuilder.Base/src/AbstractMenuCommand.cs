/*
 * Holds what a menu entry shows: its text, icon, enabled and checked flags, separators, path and
 * position. Setting Text, Icon, IsEnabled or IsChecked raises PropertyChanged with that property's
 * name. Path, Index, ImageID and both separator flags change silently, so a listener is never told
 * of them. OnPopup and OnParentPopup are empty hooks for subclasses, and AbstractSubmenuBuilder
 * leaves BuildSubmenu for its subclasses to supply.
 */
using System;
using System.Drawing;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Base for menu commands. The menu service creates them with their parameterless
    /// constructor, then sets Path and Owner; CMenuItem follows the PropertyChanged names.
    /// </summary>
    public abstract class AbstractMenuCommand : AbstractCommand, IMenuCommand
    {
        protected string m_Path = string.Empty;
        protected int m_Index;
        protected string m_Text = string.Empty;
        protected Image m_Icon;
        protected bool m_BeginSeparator;
        protected bool m_EndSeparator;
        private bool m_IsEnabled = true;
        private bool m_IsChecked;
        private string m_ImageID = string.Empty;

        /// <summary>
        /// Listeners get only the property's name and must read the new value back from the
        /// command.
        /// </summary>
        public event PropertyChangeDelegate PropertyChanged;

        public AbstractMenuCommand()
        {
        }

        public string Text
        {
            get { return m_Text; }
            // The event is raised on every set, even when the value is unchanged, so a listener
            // may be told repeatedly.
            set { m_Text = value; OnPropertyChanged("Text"); }
        }

        /// <summary>
        /// Virtual so a subclass can compute or check the path; setting it raises no event.
        /// </summary>
        public virtual string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public int Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        public Image Icon
        {
            get { return m_Icon; }
            set { m_Icon = value; OnPropertyChanged("Icon"); }
        }

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; OnPropertyChanged("IsEnabled"); }
        }

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public string ImageID
        {
            get { return m_ImageID; }
            set { m_ImageID = value; }
        }

        public bool BeginSeparator
        {
            get { return m_BeginSeparator; }
            set { m_BeginSeparator = value; }
        }

        public bool EndSeparator
        {
            get { return m_EndSeparator; }
            set { m_EndSeparator = value; }
        }

        public virtual void OnPopup()
        {
        }

        public virtual void OnParentPopup()
        {
        }

        /// <summary>
        /// With no subscriber the event is null; the check lets a property be set before any menu
        /// item listens.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(propertyName);
        }
    }

    /// <summary>
    /// A menu command whose child commands are built when its menu is built.
    /// </summary>
    public abstract class AbstractSubmenuBuilder : AbstractMenuCommand, ISubmenuBuilder
    {
        /// <summary>
        /// owner is handed through from whoever builds the menu; the returned commands become this
        /// entry's children.
        /// </summary>
        public abstract IMenuCommand[] BuildSubmenu(object owner);
    }
}
