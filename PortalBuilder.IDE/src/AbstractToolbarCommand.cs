/*
 * Holds the name, image, enabled flag and tooltip shared by all toolbar commands, and leaves Run
 * to subclasses. Every setter stores its value and then calls OnPropertyChanged. A listener on
 * PropertyChanged therefore learns that something changed, but not which property. Subclasses call
 * the same protected method for their own properties, such as Checked or ActivCommand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    public abstract class AbstractToolbarCommand : IToolBarCommand
    {
        protected Image m_Image;

        #region IToolbarButton Members

        /// <summary>
        /// The command's action; each concrete command supplies it.
        /// </summary>
        public abstract void Run();

        #endregion

        #region IToolBarCommand Members

        public event EventHandler PropertyChanged;
        protected string m_Name = "";
        protected string m_ToolTip = "";
        /// <summary>
        /// Commands start enabled, and name and tooltip start as empty strings rather than null;
        /// Image stays null until set.
        /// </summary>
        protected bool m_IsEnabled = true;
        
        public virtual string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                OnPropertyChanged();
            }
        }

        public virtual Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
                OnPropertyChanged();
            }
        }

        public virtual bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
            set
            {
                m_IsEnabled = value;
                OnPropertyChanged();
            }

        }

        public virtual string ToolTip
        {
            get
            {
                return m_ToolTip;
            }
            set
            {
                m_ToolTip = value;
                OnPropertyChanged();
            }
        }

       
        /// <summary>
        /// Raises PropertyChanged with empty args. The null check skips the call when no handler is
        /// attached.
        /// </summary>
        protected void OnPropertyChanged()
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this,EventArgs.Empty);
            }
        }
        #endregion
    }
}
