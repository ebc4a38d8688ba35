/*
 * Assembly-level attribute whose AddToolboxItems override fills a toolbox pad; the base version
 * adds nothing.
 */
using System;

namespace PortalBuilder.IDE
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ToolboxAssembly : Attribute 
    {
        #region Constructors
        public ToolboxAssembly()
        { }
        #endregion

        #region Public Methods
        public virtual void AddToolboxItems(IToolBoxPad toolbox)
        {}
        #endregion
    }
}
