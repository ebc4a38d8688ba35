/*
 * Contract for a disposable window that wraps one IWindowContent, with a title, close and select
 * operations, and events for title, closing, closed and selection changes.
 */
using System;
using System.ComponentModel;

namespace PortalBuilder.IDE
{

	public interface IWorkspaceWindow: IDisposable
	{
		string Title
		{
			get; set;
		}
		
		IWindowContent WindowContent 
		{
			get;
		}
		
		bool IsDisposed 
		{ 
			get;
		}
		
		bool CloseWindow(bool force);
		void SelectWindow();
		
		event EventHandler TitleChanged;
		/// <summary>
		/// A CancelEventHandler lets a handler stop the close by setting Cancel.
		/// </summary>
		event	CancelEventHandler WindowClosing;
		event EventHandler WindowClosed;
		
		void OnWindowSelected(EventArgs e);
		
		void OnWindowDeselected(EventArgs e);
		
		event EventHandler WindowSelected;
		event EventHandler WindowDeselected; 
	}  
}
