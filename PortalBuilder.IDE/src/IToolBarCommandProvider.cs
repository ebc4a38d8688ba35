/*
 * Supplies the commands for one toolbar, identified by ToolBarID.
 */
namespace PortalBuilder.IDE
{
    public interface IToolBarCommandProvider
    {
        IToolBarCommand[] ToolBarCommands{ get;} 
        string ToolBarID { get; }
   }
}
