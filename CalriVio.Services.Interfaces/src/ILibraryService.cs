/*
 * Manages the element library: lists, adds, renames and removes element descriptors, loads a model
 * by file name, proposes unused element names, and returns or saves the virtual directory tree.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalriVio.Model;

namespace CalriVio.Services
{
	public interface ILibraryService
	{
		List<CInfoElementDescriptor> GetElements();
		CInfoElementDescriptor AddElement(IInfoBaseModel Model);
		bool RenameElement(CInfoElementDescriptor ElementDescriptor, string Name);
		void RemoveElement(CInfoElementDescriptor ElementDescripto);
		IInfoBaseModel GetElement(string FileName);
		bool ElementNameExists(string ElementName);
		string GetNewElementName();
		string GetNewElementName(string Proposed);
		CalriVio.Model.CustomTreeNode  GetElementsVirtualDirs();
		void SaveElementsVirtualDir();

	}
}
