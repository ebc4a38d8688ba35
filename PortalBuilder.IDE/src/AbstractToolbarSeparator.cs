/*
 * Separator entry for a toolbar; it adds nothing to the shared command base.
 */
namespace PortalBuilder.IDE
{
    #region IToolbarSeparator
    public abstract class AbstractToolbarSeparator : AbstractToolbarCommand, IToolbarSeparator 
    {
    }
    #endregion
}
