/*
 * Marks the assembly as an add-in through the assembly attribute. When BildItems runs, it installs
 * a Workspace as the current workspace, adds a layout named DockingLayout backed by
 * WorkspaceLayout, and passes this assembly to the menu service so its menu command types are
 * added.
 */
using System;
using PortalBuilder.Base;
using PortalBuilder.IDE;

[assembly: obleRix.Workspace.Addin]

namespace obleRix.Workspace
{
    [ AttributeUsage(AttributeTargets.Assembly) ]
     public class Addin:AddinAttribute
    {
        public Addin()
        {
        }

        public override void BildItems()
        {
            //
            // IDE Services
            //
            base.BildItems();
            oXWorkSpace.SetWorkSpace(new obleRix.Workspace.Workspace());

            oXWorkSpace.AddLayout(new WorkspaceLayoutAttribute("DockingLayout", typeof(WorkspaceLayout)));
            //
            // Menus initializing
            //
            IMenuService menuService = (IMenuService)CalriVio.Services.ixraNorServices.Services.GetService(typeof(IMenuService));
            menuService.AddMenuCommand(this.GetType().Assembly);
            
        }
    }
}
