/*
 * Toolbar command with a settable on/off Checked state.
 */
using System;

namespace PortalBuilder.IDE
{
    #region IToolbarButton
    public interface IToolbarCheckBox : IToolBarCommand
    {
        Boolean Checked{get ;set;}
    }

    #endregion

}
