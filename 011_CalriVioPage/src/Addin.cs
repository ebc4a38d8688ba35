[assembly: CalriVio.Page.Addin]

namespace CalriVio.Page
{
    using PortalBuilder.Base;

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
        }
    }
}
