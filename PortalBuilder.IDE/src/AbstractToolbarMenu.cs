/*
 * Toolbar command that exposes its own list of sub-commands, supplied by each subclass.
 */
namespace PortalBuilder.IDE
{
    public abstract class AbstractToolbarMenu :AbstractToolbarCommand, IToolbarMenu 
    {
  
        public abstract IToolBarCommand[] ToolBarCommands{ get;} 
    }
}
