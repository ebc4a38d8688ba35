namespace PortalBuilder.Base
{
    /// <summary>
    /// Interface for an extension point to the portal menu
    /// </summary>
    public interface ISubmenuBuilder : IMenuCommand, ICommand
    {
        /// <summary>
        /// Builds the child commands of this menu entry for the given owner when the menu is shown.
        /// </summary>
        IMenuCommand[] BuildSubmenu(object owner);
    }
}
