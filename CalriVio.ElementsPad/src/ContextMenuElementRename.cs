/*
 * Context-menu command that renames an element by handing the owning tree node to the
 * "ElementsPad" pad's RenameElement. Nothing happens if that pad is not an IElementsPad.
 */
using System;
using System.Text;

using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;

using CalriVio.Model;
namespace CalriVio.ElementsPad {
    [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Element\\Rename\\", 3)]
    public class ContextMenuElementRename : AbstractMenuCommand {

        public ContextMenuElementRename() {
            Path = @"CalriVio\Elements\ContextMenu\Element\Rename\";
            Index = 3;
            // The label is looked up in cydeNex.Language by key, not hard-coded.
            Text = cydeNex.Language.GetString("STR_ELEMENT_RENAME");
        }

        public override object Run() {
            IElementsPad elementsPad = null;

            elementsPad = oXWorkSpace.WorkSpace.Pads["ElementsPad"] as IElementsPad;
            if (elementsPad != null) {
                elementsPad.RenameElement((CustomTreeNode)m_Owner);
            }

            return null;
        }
    }
}
