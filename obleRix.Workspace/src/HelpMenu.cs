/*
 * Adds the Help entry to the main menu with a localized caption; Run does nothing, so the item
 * acts only as a parent for entries under its path.
 */
using System.Text;
using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;

namespace obleRix.Workspace
{
    [oXMenuItem("PortalBuider\\MainMenu\\Help\\", 20)]
    public class HelpMenu : AbstractMenuCommand
    {
        public HelpMenu()
        {
            m_Path = "PortalBuider\\MainMenu\\Help\\";
            m_Index = 10;
            this.m_Text = CalriVio.Services.cydeNex.Language.GetString("STR_HELP");
        }
        public override object Run()
        {
            return null;
        }
    }
}
