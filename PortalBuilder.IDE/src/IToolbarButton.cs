namespace PortalBuilder.IDE
{
    #region IToolbarButton
    /// <summary>
    /// Toolbar entry shown as a plain button that runs its command.
    /// </summary>
    public interface IToolbarButton : IToolBarCommand
    {
    }
    #endregion
}
