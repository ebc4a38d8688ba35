/*
 * List of pads with two lookups, by PadName and by type; each returns the first match or null.
 */
using System;
using System.Collections.Generic;

namespace PortalBuilder.IDE
{
    public class PadContentCollection : List<IPadContent>
    {
        public PadContentCollection()
        { }

        /// <summary>
        /// Linear search comparing names with ==, which is case-sensitive. This string indexer sits
        /// beside the inherited int indexer.
        /// </summary>
        public IPadContent this[string contentName]
        {
            get
            {
                foreach (IPadContent pc in this)
                {
                    if (pc.PadName == contentName)
                        return pc;
                }
                return null;
            }
        }

        /// <summary>
        /// IsInstanceOfType also matches subclasses and interface implementations; a null padType
        /// throws.
        /// </summary>
        public IPadContent GetPadContent(Type padType)
        {
            foreach (IPadContent pc in this)
            {
                if (padType.IsInstanceOfType(pc))
                    return pc;
            }
            return null;
        }
    }

}
