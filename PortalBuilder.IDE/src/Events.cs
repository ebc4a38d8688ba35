/*
 * Delegate signatures pairing a sender with property-grid or window-content event arguments.
 */
namespace PortalBuilder.IDE {
	public delegate void PropertyGridValueEventHandler(object sender, PropertyGridValueChangedArgs e);

	public delegate void WindowContentEventHandler(object sender, WindowContentEventArgs e);
	
}
