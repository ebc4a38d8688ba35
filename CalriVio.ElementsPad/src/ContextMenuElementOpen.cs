/*
 * Context-menu command that opens an element. Run looks up the "ElementsPad" pad and, when it is
 * an IElementsPad, asks it to open the element for the tree node that owns the menu.
 */
using System;
using System.Text;

using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;

using CalriVio.Model;
namespace CalriVio.ElementsPad {
    [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Element\\Open\\", 0)]
    public class ContextMenuElementOpen : AbstractMenuCommand {

        public ContextMenuElementOpen() {
            Path = @"CalriVio\Elements\ContextMenu\Element\Open\";
            // Index 0 matches the attribute's position argument and is the lowest among the
            // element commands here: Open 0, Insert 1, Delete 2, Rename 3.
            Index = 0;
            Text = cydeNex.Language.GetString("STR_ELEMENT_OPEN");
            Icon = Properties.Resource1.Open_Project;
        }

        public override object Run() {
            IElementsPad elementsPad = null;
           
            elementsPad = oXWorkSpace.WorkSpace.Pads["ElementsPad"] as IElementsPad;
            if (elementsPad != null) {
                elementsPad.OpenElement((CustomTreeNode)m_Owner);
            }

            return null;
        }
    }
}
