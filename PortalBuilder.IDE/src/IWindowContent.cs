/*
 * Contract for content in a workspace window: its control, host window, dirty and read-only flags,
 * and a close request returning bool.
 */
using System;
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    public interface IWindowContent :IDisposable 
    {
        Control Control { get; }
        IWorkspaceWindow WorkspaceWindow { get; set; }

        bool IsDirty {get; set;}
        bool IsReadOnly {get;}
        bool IsViewOnly {get;}
        event EventHandler DirtyChanged;

        bool CloseContent();
    }
}
