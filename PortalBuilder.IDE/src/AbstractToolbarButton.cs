/*
 * Plain toolbar button type; it adds nothing to the shared command base.
 */
namespace PortalBuilder.IDE
{
    public abstract class AbstractToolbarButton : AbstractToolbarCommand ,IToolbarButton
    {
   
    
    }
}
