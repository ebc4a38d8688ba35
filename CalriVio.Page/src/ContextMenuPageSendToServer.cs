/*
 * Menu command, listed in the page context menu and the main Tools menu, that opens a modal upload
 * dialog for the page in the active workspace window. The item's text ends with "..." and a
 * separator follows it. Its enabled state uses the same test that Run applies.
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
    ///  Implementiert im ContextMenu die Funktion zum Hochladen einer Seite auf den Server.
    /// </summary>
    [oXMenuItemAttribute("CalriVio\\Page\\ContextMenu\\SendToServer\\", 1)]
    [oXMenuItemAttribute("PortalBuider\\MainMenu\\Tools\\SendToServer", 1)]
    public class ContextMenuPageSendToServer : AbstractMenuCommand
    {
        public ContextMenuPageSendToServer()
            : base()
        {
            this.Path = "CalriVio\\Page\\ContextMenu\\SendToServer\\";
            this.Index = 1;
            base.Text = cydeNex.Language.GetString("STR_SEND_TO_SERVER")+"...";
            this.Icon = Resources.Upload_Server;
            this.EndSeparator = true;
        }

        public override object Run()
        {
            if (oXWorkSpace.WorkSpace.ActivWindow != null && oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IPageDesigner != null)
            {
                IPageDesigner page = oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IPageDesigner;
                // The model is cast with as, so a model that is not an IInfoPage reaches the
                // dialog as null.
                frmUploadToServer frm = new frmUploadToServer(page.Model as Model.IInfoPage);
                // ShowDialog blocks until the dialog closes; a modally shown form is not disposed
                // on closing, hence the explicit Dispose.
                frm.ShowDialog();
                frm.Dispose();
                frm = null;
            }
            return null;
        }

        public override void OnParentPopup()
        {
            base.OnParentPopup();
            // Starts disabled and turns on only when the active window holds a page designer.
            this.IsEnabled = false;
            if (oXWorkSpace.WorkSpace.ActivWindow != null && oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IPageDesigner != null)
            {
                this.IsEnabled = true;
            }
        }
    }
}
