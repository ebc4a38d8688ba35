/*
 * Maps an element model or a type string to an index into the GetImageList list, an Image or an
 * Icon.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalriVio.Services
{
	public interface IElementsIconsService
	{
		ImageList GetImageList();
		int GetIndex(CalriVio.Model.IInfoBaseModel Model);
		int GetIndex(string Type);
		Image GetImage(CalriVio.Model.IInfoBaseModel Model);
		Image GetImage(string Type);
		Icon GetIcon(CalriVio.Model.IInfoBaseModel Model);
		Icon GetIcon(string Type);
	}
}
