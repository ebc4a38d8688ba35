/*
 * Toolbox entry: title, icon, group and tooltip, plus instance creation and a type test for its
 * Type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    public interface IToolboxItem
    {
        string Title { get; set; }
        Bitmap Icon { get; set; }
        string Group { get; set;}
        string ToolTip{ get; }
        Type Type { get; }
        bool IsEnabled { get; set; }
 
        object CreateInstance();
        bool IsTypeOf(Type type);
    }

}
