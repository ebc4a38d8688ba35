/*
 * Plain list of window contents with no added behaviour.
 */
using System.Collections.Generic;

namespace PortalBuilder.IDE
{
    public class WindowContentCollection : List<IWindowContent>
    {
        public WindowContentCollection(){}
    }
}
