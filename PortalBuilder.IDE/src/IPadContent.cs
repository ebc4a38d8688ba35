/*
 * Contract for a pad: a titled control with an icon, found by PadName, with change events for
 * title and icon and a separate Initialize step reported by IsInitialize.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace PortalBuilder.IDE
{
    public interface IPadContent :IDisposable
    {
        string Title { get; set;}
        Bitmap Icon { get; set; }
        Control Control { get;  }

        void RedrawContent();

        string PadName { get; }

        event EventHandler TitleChanged;
        event EventHandler IconChanged;
        void Initialize();
        bool IsInitialize { get; }
    }
}
