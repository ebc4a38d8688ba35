/*
 * Assembly-level marker attribute; BildItems does nothing here and can be overridden.
 */
using System;

namespace PortalBuilder.Base
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AddinAttribute :Attribute
    {
        public AddinAttribute()
        {  
        }

        public virtual void BildItems()
        {
        }
    }
}
