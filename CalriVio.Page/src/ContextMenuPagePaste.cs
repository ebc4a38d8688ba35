/*
 * Context-menu command that pastes into a page. It is registered under the page context menu's
 * paste path at position 2, with localized text and an icon. When run, it acts only if its owner
 * is a ucPage.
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
    ///  Implementiert im ContextMenu die Funktion zum Einfügen in eine Seite.
    /// </summary>
    [oXMenuItemAttribute("CalriVio\\Page\\ContextMenu\\Paste\\", 2)]
    public class ContextMenuPagePaste : AbstractMenuCommand
    {

        public ContextMenuPagePaste()
            : base()
        {
            this.Path = "CalriVio\\Page\\ContextMenu\\Paste\\";
            this.Index = 2;
            base.Text = cydeNex.Language.GetString("STR_PASTE");
            this.Icon = Resources.Paste;
        }

       public override object Run()
        {
            // Any other owner, including null, makes the command do nothing and return null.
            if( m_Owner is ucPage)
            {
                (m_Owner as ucPage).Paste(true);
                
            }
            return null;
        }
    }
}
