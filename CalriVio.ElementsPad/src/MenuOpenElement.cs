/*
 * Builds the main menu's Elements submenu from the element factory, adding one entry per
 * registered builder, and returns it as an array. Each entry is labelled with the builder's
 * display name followed by "...", nested under this command's path, and tagged with the element
 * type. It gets an icon only when the icon service resolves. Run does nothing.
 */
using PortalBuilder.Base;
using System;
using System.Collections.Generic;

using CalriVio.Elements.Factory;
using CalriVio.Services;
using CalriVio.Model;

namespace CalriVio.ElementsPad
{
  [oXMenuItem("PortalBuider\\MainMenu\\Elements\\", 10)]
  public class MenuOpenElement : AbstractSubmenuBuilder
  {
    public MenuOpenElement()
    {
      Path = "PortalBuider\\MainMenu\\Elements\\";
      Index = 0;
      this.Text = cydeNex.Language.GetString("STR_ELEMENTS");
    }

    public override Object Run()
    {
      return null;
    }

    public override IMenuCommand[] BuildSubmenu(object owner)
    {
      List<IMenuCommand> subm = new List<IMenuCommand>();

      IElementsIconsService elementsIconsService = (IElementsIconsService)Services.ixraNorServices.Services.GetService(typeof(IElementsIconsService));

      // The entry order follows the order in which the factory returns its builders.
      foreach (CInfoElementBuilder builder in ixraNorElementFactory.Factory.GetAllBulders())
      {
        CInfoElementDescriptor desc = builder.ElementDescription;
        
        // Add context menu
        ElementMenu newElem = new ElementMenu();
        // With a display name "Form", the entry path becomes
        // "PortalBuider\MainMenu\Elements\Form\".
        newElem.Path = this.Path + desc.DisplayName + "\\";
        newElem.Text = desc.DisplayName + "...";
        newElem.Parent = owner;
        newElem.Type = desc.Type;

        // When the icon service is absent, entries are still added, just without an image.
        if (elementsIconsService != null)
        {
          newElem.Icon = elementsIconsService.GetImage(desc.Type);
        }

        subm.Add(newElem);
      }

      return subm.ToArray();
    }
  }
}
