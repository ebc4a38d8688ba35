/*
 * Adds a checked state to the shared toolbar command, raising the base class's PropertyChanged
 * event whenever Checked is set.
 */
using System;

namespace PortalBuilder.IDE
{
    public abstract class AbstractToolbarCheckBox : AbstractToolbarCommand,IToolbarCheckBox 
    {

        protected Boolean m_Checked =false;

        #region IToolbartoggle Members

       
        public virtual bool Checked
        {
            get
            {
                return m_Checked;
                
            }
            set
            {
                // The event fires even when the new value equals the old one.
                m_Checked = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
