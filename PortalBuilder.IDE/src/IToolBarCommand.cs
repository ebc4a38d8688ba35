/*
 * Common contract for every toolbar entry: display properties, a PropertyChanged notification and
 * the Run action.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PortalBuilder.IDE
{
    public interface IToolBarCommand
    {
         event EventHandler PropertyChanged;
        string Name { get; set; }
        Image Image { get; set; }
        bool IsEnabled { get; set; }
        string ToolTip { get; set; }
        void Run();
    }
}
