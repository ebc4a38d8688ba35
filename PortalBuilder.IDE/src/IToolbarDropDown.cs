/*
 * Toolbar command with a list of sub-commands and a settable active command.
 */
namespace PortalBuilder.IDE
{
    #region IToolbardropdown
    public interface IToolbarDropDown : IToolBarCommand
    {
        IToolBarCommand[] Commands{ get;} 
        IToolBarCommand ActivCommand { get; set; }
    }

    #endregion
}
