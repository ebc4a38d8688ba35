/*
 * Marks the assembly with this add-in attribute; when BildItems is called it runs the base
 * behaviour first, then registers the status bar, toolbar, MRU and library services with
 * ixraNorServices, in that order.
 */
using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services.Toolbar;
using CalriVio.Services;
[assembly: CalriVio.Services.Addin]
namespace CalriVio.Services {
    public class Addin : AddinAttribute {
        public Addin() {        
        }
        public override void BildItems() {
            base.BildItems();
            ixraNorServices.AddNewService(new StatusbarService());
            ixraNorServices.AddNewService(new ToolBarService());
            ixraNorServices.AddNewService(new MRUService());
            ixraNorServices.AddNewService(new LibraryService());

        }        
    }
}
