/*
 * Adds toolbars keyed by ID from commands or command providers, removes them by ID, and exposes
 * the host control.
 */
using System.Windows.Forms;
using PortalBuilder.IDE;

namespace CalriVio.Services
{
	public interface IToolBarService
	{
		void AddToolBar(string toolBarID,IToolBarCommand[] toolBarCommands);
		void Add(string toolBarID,IToolBarCommand toolBarCommand);
		void Add(IToolBarCommandProvider commandProvider);
		void Remove(string toolBarID);
		Control HostControl{set;get;}
	}
}
