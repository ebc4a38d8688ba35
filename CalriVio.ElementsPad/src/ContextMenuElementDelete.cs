/*
 * Context-menu command that deletes an element. Run fetches the "ElementsPad" pad and passes it
 * the owning tree node, and the pad performs the deletion.
 */
using System;
using System.Text;

using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;

using CalriVio.Model;
namespace CalriVio.ElementsPad {
    [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Element\\Delete\\", 2)]
    public class ContextMenuElementDelete : AbstractMenuCommand {

        public ContextMenuElementDelete() {
            Path = @"CalriVio\Elements\ContextMenu\Element\Delete\";
            // Path and Index repeat the arguments of the oXMenuItem attribute above, so both
            // describe the same entry at position 2.
            Index = 2;
            Text = cydeNex.Language.GetString("STR_ELEMENT_DELETE");
            Icon = Properties.Resource1.Delete;
        }

        public override object Run() {
            IElementsPad elementsPad = null;
           
            elementsPad = oXWorkSpace.WorkSpace.Pads["ElementsPad"] as IElementsPad;
            if (elementsPad != null) {
                elementsPad.DeleteElement((CustomTreeNode)m_Owner);
            }

            return null;
        }
    }
}
