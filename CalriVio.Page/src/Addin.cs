[assembly: CalriVio.Page.Addin]

namespace CalriVio.Page
{
    using PortalBuilder.Base;
    using PortalBuilder.IDE;

    /// <summary>
    /// Addin
    /// Die Klasse definiert eine Standard-Addin-Installation.
    /// Es werden die Menübefehle dieser Assembly beim Menü-Service registriert.
    /// </summary>
    public class Addin : AddinAttribute
    {
        /// <summary>
        /// Registriert die Menübefehle dieser Assembly.
        /// </summary>
        public override void BildItems()
        {
            // The base registration runs first, then every menu command in this assembly is handed
            // to the menu service in one call.
            base.BildItems();
            IMenuService menuSvc = CalriVio.Services.ixraNorServices.Services.GetService(typeof(IMenuService)) as IMenuService;
            menuSvc.AddMenuCommand(this.GetType().Assembly);

            // The page designer: its builder, the toolbar's "Open" command and one new page to
            // start with.
            oXModelDesignerFactory.Factory.AddBuilder(new PageDesignerBuilder());
            oXCommndFactory.Factory.AddCommand("Open", typeof(PageOpenCommand));
            IPageDesigner Designer = (IPageDesigner)oXModelDesignerFactory.Factory.Create(typeof(ucPage).Name);
            Designer.NewPage();
            oXWorkSpace.WorkSpace.ShowWindowContent(Designer);
        }
    }
}
