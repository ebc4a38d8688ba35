using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;

[assembly: CalriVio.ElementsPad.Addin]

namespace CalriVio.ElementsPad {
    public class Addin : AddinAttribute {
        /// <summary>
        /// Registers the menu commands of this assembly (the elements' menu and the pad's context
        /// menus) and shows the Elements pad, which the workspace initializes with its layout.
        /// </summary>
        public override void BildItems() {
            base.BildItems();
            IMenuService menuService = (IMenuService)ixraNorServices.Services.GetService(typeof(IMenuService));
            menuService.AddMenuCommand(this.GetType().Assembly);
            oXWorkSpace.WorkSpace.ShowPad(new ucElementsPad());
        }
    }
}
