/*
 * Context-menu command that renames a virtual directory. Run looks up the "ElementsPad" pad and
 * hands it the owning tree node, and the pad does the rename itself.
 */
using System;
using System.Text;

using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;
using CalriVio.Model;

namespace CalriVio.ElementsPad {
    [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Dir\\RenameDir\\", 3)]
    public class ContextMenuDirRenameDir : AbstractMenuCommand {

        public ContextMenuDirRenameDir() {
            Path = @"CalriVio\Elements\ContextMenu\Dir\RenameDir\";
            Index = 3;
            Text = cydeNex.Language.GetString("STR_RENAME_DIR");
        }

        public override object Run(){
            IElementsPad elementsPad = null;
          
            elementsPad = oXWorkSpace.WorkSpace.Pads["ElementsPad"] as IElementsPad;
            if (elementsPad != null) {
                // m_Owner is cast directly, so an owner that is not a CustomTreeNode throws
                // InvalidCastException instead of being skipped.
                elementsPad.RenameVirtualDir((CustomTreeNode)m_Owner);
            }

            return null;
        }
    }
}
