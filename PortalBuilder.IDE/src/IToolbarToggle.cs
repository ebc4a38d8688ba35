/*
 * Same members as the drop-down contract: sub-commands plus a settable active command.
 */
namespace PortalBuilder.IDE
{
    #region IToolbardropdown

    public interface IToolbarToggle : IToolBarCommand
    {
        IToolBarCommand[] Commands{ get;} 
        IToolBarCommand ActivCommand { get; set; }
    }

    #endregion
}
