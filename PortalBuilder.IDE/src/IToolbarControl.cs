/*
 * Toolbar command backed by a Windows Forms control.
 */
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    #region IToolbarControl
    public interface IToolbarControl : IToolBarCommand
    {
        Control Control { get; }
    }

    #endregion
}
