/*
 * Toolbar command that hosts a Windows Forms control, which each subclass supplies through the
 * abstract Control property.
 */
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    #region IToolbarControl
    public abstract class AbstractToolbarControl : AbstractToolbarCommand, IToolbarControl
    {
        #region IToolbarControl Members

        public abstract Control Control {get;}

        #endregion
    }

    #endregion
}
