using System.Windows.Forms;

namespace PortalBuilder.Base
{
}
