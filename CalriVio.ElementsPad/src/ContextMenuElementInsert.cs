/*
 * Inserts a library element into the page designer shown in the active window. Run first checks
 * that the active window holds an IPageDesigner and that the clicked tree node's Tag is a
 * CInfoElementDescriptor. It then loads the element from the library service by the descriptor's
 * file name and places it at a fixed position. If any check fails, Run ends silently and returns
 * null.
 */
using System;
using System.Text;

using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;
using System.IO;

using CalriVio.Model;
namespace CalriVio.ElementsPad {
    [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Element\\Insert\\", 1)]
    public class ContextMenuElementInsert : AbstractMenuCommand {

        public ContextMenuElementInsert() {
            Path = @"CalriVio\Elements\ContextMenu\Element\Insert\";
            Index = 1;
            Text = cydeNex.Language.GetString("STR_ELEMENT_INSERT");
            EndSeparator = true;
        }

        public override object Run() {

            if (oXWorkSpace.WorkSpace.ActivWindow != null &&
                oXWorkSpace.WorkSpace.ActivWindow.WindowContent is IPageDesigner) { 

                IPageDesigner pageDesigner = oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IPageDesigner;

                if (pageDesigner != null
                    && ((CustomTreeNode)m_Owner).Tag != null
                    && ((CustomTreeNode)m_Owner).Tag is CInfoElementDescriptor) {

                    CInfoElementDescriptor elementInfo = ((CustomTreeNode)m_Owner).Tag as CInfoElementDescriptor;

                    IInfoElement infoElement = null;

                    ILibraryService libraryService = (ILibraryService)ixraNorServices.Services.GetService(typeof(ILibraryService));
                    // The as cast turns a library result that is not an IInfoElement into null,
                    // and that null skips the insert.
                    infoElement = libraryService.GetElement(elementInfo.FileName) as IInfoElement;

                    if (infoElement != null) {
                        // Every inserted element starts at model point (10, 10), wherever the node
                        // was clicked.
                        infoElement.ModelPosition = new System.Drawing.Point(10, 10);
                        pageDesigner.InsertElement(infoElement);
                    }
                }
            }
            return null;
        }
    }
}
