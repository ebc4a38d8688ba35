namespace PortalBuilder.IDE
{
    #region IToolbarSeparator
    /// <summary>
    /// Toolbar entry shown as a separator line.
    /// </summary>
    public interface IToolbarSeparator : IToolBarCommand
    {
    }
    #endregion
}
