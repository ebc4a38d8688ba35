/*
 * Context menu commands for a placed element: open its configuration, bring to front, send to
 * back, cut, copy and delete. Each command sets its Path and Index to the values of its
 * oXMenuItemAttribute, takes a localized caption and a resource icon, and in Run forwards to one
 * method of its owner. Run acts only when m_Owner is a ucElementBase, does nothing otherwise, and
 * returns null in every case.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PortalBuilder.Base;
using CalriVio;
using CalriVio.Model;
using CalriVio.IDEControls;
using CalriVio.IDEControls.FileAPI;
using CalriVio.Services;
using CalriVio.Elements;

namespace CalriVio.Elements
{
	[oXMenuItemAttribute("CalriVio\\Elements\\ContextMenu\\Elements\\Open\\", 0)]
	public class ContextMenuElementOpen : AbstractMenuCommand
	{
		public ContextMenuElementOpen()
		{
			Path = @"CalriVio\Elements\ContextMenu\Elements\Open\";
			Index = 0;
			Text = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_OPEN");
			Icon = Properties.Resources.Open_Project;
			// Among these commands EndSeparator is set only on Open (index 0) and SendToBack
			// (index 2), while Cut, Copy and Delete follow at indexes 5 to 7.
			this.EndSeparator = true;
		}

		public override object Run()
		{
			// The as-cast after the is-check cannot give null, and when the owner is some other
			// type the command does nothing.
			if (m_Owner is ucElementBase)
			{
				(m_Owner as ucElementBase).ShowConfig(); 
			}
			return null;
		}

	}

	/// <summary>
	/// Bring to front moves the element with ElementMoveTypeEnum.BringToFront, and send to back
	/// below uses SendToBack.
	/// </summary>
	[oXMenuItemAttribute("CalriVio\\Elements\\ContextMenu\\Elements\\BringToFront\\", 1)]
	public class ContextMenuElementBringToFront : AbstractMenuCommand
	{
		public ContextMenuElementBringToFront()
		{
			Path = @"CalriVio\Elements\ContextMenu\Elements\BringToFront\";
			Index = 1;
			Text = CalriVio.Services.cydeNex.Language.GetString("STR_BRING_TO_FRONT");
			Icon = Properties.Resources.Bring_to_Front;
		}

		public override object Run()
		{
			if (m_Owner is ucElementBase)
			{
				(m_Owner as ucElementBase).MoveElement(ElementMoveTypeEnum.BringToFront);
			}
			return null;
		}

	}

	[oXMenuItemAttribute("CalriVio\\Elements\\ContextMenu\\Elements\\SendToBack\\", 2)]
	public class ContextMenuElementSendToBack : AbstractMenuCommand
	{
		public ContextMenuElementSendToBack()
		{
			Path = @"CalriVio\Elements\ContextMenu\Elements\SendToBack\";
			Index = 2;
			Text = CalriVio.Services.cydeNex.Language.GetString("STR_SEND_TO_BACK");
			Icon = Properties.Resources.Send_to_Back;
			this.EndSeparator = true;
		}

		public override object Run()
		{
			if (m_Owner is ucElementBase)
			{
				(m_Owner as ucElementBase).MoveElement(ElementMoveTypeEnum.SendToBack);
			}
			return null;
		}

	}

	[oXMenuItemAttribute("CalriVio\\Elements\\ContextMenu\\Elements\\Cut\\", 5)]
	public class ContextMenuElementCut : AbstractMenuCommand
	{
		public ContextMenuElementCut()
		{
			Path = @"CalriVio\Elements\ContextMenu\Elements\Cut\";
			// No command here takes index 3 or 4, so Cut, Copy and Delete use 5, 6 and 7.
			Index = 5;
			Text = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_CUT");
			Icon = Properties.Resources.Cut;
		}

		public override object Run()
		{
			if (m_Owner is ucElementBase)
			{
				(m_Owner as ucElementBase).CutElement();
			}
			return null;
		}

	}

	[oXMenuItemAttribute("CalriVio\\Elements\\ContextMenu\\Elements\\Copy\\", 6)]
	public class ContextMenuElementCopy : AbstractMenuCommand
	{
		public ContextMenuElementCopy()
		{
			Path = @"CalriVio\Elements\ContextMenu\Elements\Copy\";
			Index = 6;
			Text = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_COPY");
			Icon = Properties.Resources.Copy;
		}

		public override object Run()
		{
			if (m_Owner is ucElementBase)
			{
				(m_Owner as ucElementBase).CopyElement();
			}
			return null;
		}

	}

	[oXMenuItemAttribute("CalriVio\\Elements\\ContextMenu\\Elements\\Delete\\", 7)]
	public class ContextMenuElementDelete : AbstractMenuCommand
	{
		public ContextMenuElementDelete()
		{
			Path = @"CalriVio\Elements\ContextMenu\Elements\Delete\";
			Index = 7;
			Text = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_DELETE");
			Icon = Properties.Resources.Remove;
		}

		public override object Run()
		{
			if (m_Owner is ucElementBase)
			{
				(m_Owner as ucElementBase).DeleteElement();
			}
			return null;
		}

	}

}
