using PortalBuilder.Base;
using PortalBuilder.IDE;

namespace CalriVio.Page
{
    /// <summary>
    /// The "Open" command of the toolbar: a page file chosen by the user opens in a new page
    /// designer. Returns the designer, or null when no file was chosen.
    /// </summary>
    public class PageOpenCommand : AbstractCommand
    {
        public PageOpenCommand()
        {
            CommandID = "Open";
        }

        public override object Run()
        {
            IPageDesigner Designer = (IPageDesigner)oXModelDesignerFactory.Factory.Create(typeof(ucPage).Name);
            Designer.OpenPage();
            if (Designer.Model == null)
            {
                Designer.Dispose();
                return null;
            }
            oXWorkSpace.WorkSpace.ShowWindowContent(Designer);
            return Designer;
        }
    }
}
