/*
 * Wraps one toolbox item. Dispose only drops the reference, after which TolboxItem returns null;
 * the finalizer calls the same Dispose.
 */
using System;

namespace PortalBuilder.IDE
{
    #region DragTolboxItem

    public class DragTolboxItem : IDisposable
    {
        #region Constructors

        public DragTolboxItem(IToolboxItem item)
        {
            m_ToolBoxItem = item;
        }

        ~DragTolboxItem()
        {
            Dispose();
        }

        #endregion

        #region Public Properties

        public IToolboxItem TolboxItem
        {
            get { return m_ToolBoxItem; } 
        }

        #endregion

        #region Public Methods
        public void Dispose()
        {
            m_ToolBoxItem = null;
        }
        #endregion

        #region Provate Fields

        private IToolboxItem m_ToolBoxItem;

        #endregion
    }

    #endregion
}
