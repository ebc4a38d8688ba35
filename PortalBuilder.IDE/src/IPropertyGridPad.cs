/*
 * Pad contract that adds property-grid selection: the edited object, a provider of the objects
 * behind it, and an event for changed values.
 */
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    #region IPropertyGridPad interface
    /// <summary>
    /// PadInhalt mit PropertyGridSupport
    /// </summary>
    public interface IPropertyGridPad : IPadContent
    {
        event PropertyGridValueEventHandler PropertyGridValueChanged;
        object SelectedObject { get; set; }

        IPropertyGridObject PropertyGridObject { get; set; }
    }
    #endregion

}
