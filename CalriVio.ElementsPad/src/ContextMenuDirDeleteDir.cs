/*
 * Context-menu command for a virtual directory node in the elements pad. When run, it finds the
 * pad registered as "ElementsPad" and asks it to delete the directory held by the tree node that
 * owns the menu.
 */
using System;
using System.Text;

using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;

using CalriVio.Model;
namespace CalriVio.ElementsPad {
    [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Dir\\DeleteDir\\", 2)]
    public class ContextMenuDirDeleteDir : AbstractMenuCommand {

        public ContextMenuDirDeleteDir() {
            Path = @"CalriVio\Elements\ContextMenu\Dir\DeleteDir\";
            Index = 2;
            Text = cydeNex.Language.GetString("STR_DELETE_DIR");
            Icon = Properties.Resource1.Delete;
            BeginSeparator = true;
        }

        public override object Run(){
            IElementsPad elementsPad = null;
          
            // If the pad found is not an IElementsPad, the as cast gives null, so nothing is
            // deleted and Run still returns null.
            elementsPad = oXWorkSpace.WorkSpace.Pads["ElementsPad"] as IElementsPad;
            if (elementsPad != null) {
				    elementsPad.DeleteVirtualDir((CustomTreeNode)m_Owner);
            }
          
            return null;
        }
    }
}
