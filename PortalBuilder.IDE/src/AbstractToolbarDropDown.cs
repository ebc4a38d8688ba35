/*
 * Toolbar command offering sub-commands supplied by the subclass, and tracking one active command
 * whose setter raises PropertyChanged.
 */
namespace PortalBuilder.IDE
{
    #region IToolbarDropDown
    public abstract class AbstractToolbarDropDown :AbstractToolbarCommand ,IToolbarDropDown  
    {
        #region IToolbarDropDown Members

        public abstract IToolBarCommand[] Commands{ get;} 

        /// <summary>
        /// Null until set. It is protected, so subclasses can change it directly without raising
        /// PropertyChanged.
        /// </summary>
        protected IToolBarCommand m_ActivCommand = null;

        public IToolBarCommand ActivCommand
        {
            get
            {
                return m_ActivCommand;
            }
            set
            {
                m_ActivCommand = value;
                OnPropertyChanged();
            }
        }
        #endregion
    }
    #endregion
}
