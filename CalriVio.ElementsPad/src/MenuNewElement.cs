/*
 * Adds two commands to the elements tree's directory context menu. One builds its submenu each
 * time it is requested, with one entry per element builder the factory reports; each entry carries
 * that builder's display name, element type and, when the icon service resolves, its icon. The
 * other asks the elements pad to add a virtual directory under the node that owns the menu.
 * Attributes register both commands under the root and non-root directory paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PortalBuilder.Base;

using CalriVio.Elements.Factory;
using CalriVio.Services;
using CalriVio.Model;
using System.Windows.Forms;
using CalriVio.ElementsPad.Properties;

namespace CalriVio.ElementsPad
{
  /// <summary>
  /// The same submenu builder is registered for both the root and the non-root directory menus at
  /// position 0.
  /// </summary>
  [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Dir\\Root\\NewElement\\", 0)]
  [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Dir\\NewElement\\", 0)]
  public class ContextMenuDirNewElement : AbstractSubmenuBuilder
  {
    public ContextMenuDirNewElement()
    {
      Path = "CalriVio\\Elements\\ContextMenu\\Dir\\NewElement\\";
      Index = 0;
      this.Text = cydeNex.Language.GetString("STR_ADD_ELEMENT");
    }

    /// <summary>
    /// Run does nothing and returns null, because the command acts only through the entries built
    /// below.
    /// </summary>
    public override Object Run()
    {
      return null;
    }

    public override IMenuCommand[] BuildSubmenu(object owner)
    {
      List<IMenuCommand> subm = new List<IMenuCommand>();

      // The service may be missing, so icons are looked up only when it resolves.
      IElementsIconsService elementsIconsService = (IElementsIconsService)Services.ixraNorServices.Services.GetService(typeof(IElementsIconsService)); 
      
      foreach (CInfoElementBuilder builder in ixraNorElementFactory.Factory.GetAllBulders())
      {
        CInfoElementDescriptor desc = builder.ElementDescription;

        // Add context menu
        ElementMenu newElem = new ElementMenu();
        // Each path nests under this command's Path; a display name "Page" yields
        // "CalriVio\Elements\ContextMenu\Dir\NewElement\Page\".
        newElem.Path = this.Path + desc.DisplayName + "\\";
        newElem.Text = desc.DisplayName + "...";
        // Each entry keeps the owner passed in, together with the descriptor's type, for its own
        // use.
        newElem.Parent = owner;
        newElem.Type = desc.Type;

        if (elementsIconsService != null)
        {
          newElem.Icon = elementsIconsService.GetImage(desc.Type);
        }
     
        subm.Add(newElem); 
      }

      return subm.ToArray();
    }
  }

  [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Dir\\Root\\NewDir\\", 1)]
  [oXMenuItem("CalriVio\\Elements\\ContextMenu\\Dir\\NewDir\\", 1)]
  public class ContextMenuDirNewDir : AbstractMenuCommand
  {
    public ContextMenuDirNewDir()
    {
      // The NewDir path that the attributes register; the menu service sets the one it builds.
      Path = "CalriVio\\Elements\\ContextMenu\\Dir\\NewDir\\";
      Index = 1;
      this.Text = cydeNex.Language.GetString("STR_ADD_DIR"); 

      this.Icon = Resource1.New_Folder;
    }

    public override Object Run()
    {
      PortalBuilder.IDE.IElementsPad pad = null;
      // The "as" cast gives null when the pad is missing or is not an IElementsPad, and then no
      // directory is added.
      pad = PortalBuilder.IDE.oXWorkSpace.WorkSpace.Pads["ElementsPad"] as PortalBuilder.IDE.IElementsPad;
      if (pad != null)
      {
        // The direct cast throws if the owner is not a CustomTreeNode.
        pad.AddNewVirtualDir((CustomTreeNode)m_Owner);
      }

      return null;
    }
  }

}
