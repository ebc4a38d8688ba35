/*
 * Same shape as the drop-down base: sub-commands come from the subclass, and the setter of the
 * active command raises PropertyChanged.
 */
namespace PortalBuilder.IDE
{
    public abstract class AbstractToolbarToggle : AbstractToolbarCommand,IToolbarToggle 
    {
        #region IToolbarDropDown Members
        /// <summary>
        /// Private here, so subclasses can change it only through the property, which always raises
        /// the event.
        /// </summary>
        private IToolBarCommand m_ActivCommand;

        public abstract IToolBarCommand[] Commands{ get;} 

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
}
