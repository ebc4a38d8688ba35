using System;
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
	/// <summary>
	/// Main workspace contract; being IDisposable, the owner must dispose it after shutdown.
	/// </summary>
	public interface IWorkspace : IDisposable
	{
		
		string Title
		{
			get;
			set;
		}
		
		WindowContentCollection WindowContents
		{
			get;
			set;
		}
		
		PadContentCollection Pads
		{
			get;
			set;
		}
			
		/// <summary>
		/// Layout that arranges windows and pads; it is attached to this workspace and detached
		/// from it.
		/// </summary>
		IWorkspaceLayout WorkspaceLayout
		{
			get;
			set;
		}
		
		/// <summary>
		/// Read-only here; the current window can only change through showing, selecting or closing
		/// windows.
		/// </summary>
		IWorkspaceWindow ActivWindow
		{
			get;
		}
		
		/// <summary>
		/// Muestra la ventana ( Un windowsContent ) pasado como parámetro.
		/// Si el windowContent ya se había mostrado, el workspace le pondrá en primer plano.
		/// </summary>
		/// <param name="widowContent"></param>
		IWorkspaceWindow ShowWindowContent (IWindowContent widowContent);
		
		void ShowPad (IPadContent padContent);
		
		void CloseWindowContent(IWindowContent windowContent);
		
		void CloseAllWindowContents();
		
		void RedrawAllComponents();
		
		/// <summary>
		/// Raised whenever ActivWindow points to a different window.
		/// </summary>
		event EventHandler ActivWindowChanged;
		event EventHandler DirtyChanged;
		
		/// <summary>
		/// Raised once no window content remains open, such as after CloseAllWindowContents.
		/// </summary>
		event EventHandler AllContentsClosed;
		
		/// <summary>
		/// Config pads are registered under a path string and collected in ConfigPads.
		/// </summary>
		void AddConfigPad(string configPath, IConfigPad configPad ); 
		
		ConfigPadCollection ConfigPads
		{
			get;
		}
		
		/// <summary>
		/// Returns a bool so the shutdown can be refused; false means the workspace stays open.
		/// </summary>
		bool Exit();
		
		/// <summary>
		/// To add all config pads
		/// </summary>
		void PrepareToShow ();
		
		Form MainForm
		{
			get;
		}
		
		/// <summary>
		/// Get padContent given the name of pad.
		/// </summary>
		IPadContent GetPadContent(string padName);
		
		/// <summary>
		/// Get padContent given the PadContent type.
		/// </summary>
		/// <param name="padType"></param>
		/// <returns></returns>
		IPadContent GetPadContent(Type padType);
		
		void ShowConfig();
		
		
		
	}
	
	
}
