/*
 * Contract for a layout bound to a workspace through Attach and released by Detach; it shows,
 * hides and activates pads and turns window contents into workspace windows.
 */
using System;

namespace PortalBuilder.IDE
{
	
	
	public interface IWorkspaceLayout
	{	
		
		void Attach (IWorkspace workspace);
		void Detach ();
		
		IWorkspaceWindow ActivWindow
		{
			get;
		}
		
		void ShowPad (IPadContent padContent);

		void HidePad (IPadContent padContent);
		
		bool IsPadVisible (IPadContent padContent);
		
		void ActivatePad (IPadContent padContent);
		
		/// <summary>
		/// Pads can be activated either by instance or by their name.
		/// </summary>
		void ActivatePad (string padName);
		
		/// <summary>
		/// Destruye el controles para el padcontent
		/// </summary>
		/// <param name="padContent"></param>
		void UnloadPad(IPadContent padContent);
		
		void RedrawAllComponents();
		
		IWorkspaceWindow ShowWindowContent (IWindowContent windowContent);
		
		event EventHandler  ActivWindowChanged;
	} 
}
