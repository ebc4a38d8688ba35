/*
 * Toolbar command that exposes its own list of sub-commands.
 */
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
    #region IToolbarMenu 
    public interface IToolbarMenu : IToolBarCommand
    {
         IToolBarCommand[] ToolBarCommands { get; } 
     }
    #endregion
}
