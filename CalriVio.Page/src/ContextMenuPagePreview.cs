/*
 * Menu command that starts a presentation of the page in the active workspace window. It is listed
 * both in the page context menu and in the main Tools menu. Run and OnParentPopup apply the same
 * test, so the item is enabled only while the active window holds a page designer.
 */
using PortalBuilder.Base;
using CalriVio.Page;
using CalriVio.Services;
using PortalBuilder.IDE;
using System.Drawing;
using CalriVio.Page.Properties;

namespace CalriVio.Page
{
    /// <summary>
    ///  Implementiert im ContextMenu die Funktion zur Vorschau einer Seite.
    /// </summary>
    [oXMenuItemAttribute("CalriVio\\Page\\ContextMenu\\Preview\\", 0)]
    [oXMenuItemAttribute("PortalBuider\\MainMenu\\Tools\\Preview", 0)]
    public class ContextMenuPagePreview : AbstractMenuCommand
    {

        public ContextMenuPagePreview()
            : base()
        {
            this.Path = "CalriVio\\Page\\ContextMenu\\Preview\\";
            this.Index = 0;
            this.Text = cydeNex.Language.GetString("STR_PREVIEW");
            this.Icon = Resources.Preview;
        }

        public override object Run()
        {
            // Run repeats the test, so with no designer active it returns null and does nothing.
            if (oXWorkSpace.WorkSpace.ActivWindow != null && oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IPageDesigner != null)
            {
                (oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IPageDesigner).StartPresentation();
            }
            return null;
        }
        public override void OnParentPopup()
        {
            base.OnParentPopup();
            // Cleared first so the item stays disabled when there is no active window or its
            // content is not a page designer.
            this.IsEnabled = false;
            if (oXWorkSpace.WorkSpace.ActivWindow != null && oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IPageDesigner != null)
            {
                this.IsEnabled = true;
            }
           

        }
    }
}
