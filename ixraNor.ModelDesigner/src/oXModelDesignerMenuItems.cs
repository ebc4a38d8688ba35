/*
 * Edit menu entries for undo, redo, cut, copy, paste and delete in the model designer. For each
 * entry, the attribute and the constructor give the same menu path and position index (0 to 5),
 * and the text is looked up by string ID. Run only forwards to the command factory under the
 * command ID that Addin registers, so the work happens in the command classes. Before the Edit
 * menu shows, OnParentPopup sets IsEnabled from the active designer's matching Allow flag, and
 * disables the entry when the active content is not an IModelDesigner.
 */
using System;
using System.Text;
using PortalBuilder.Base;
using ixraNor.ModelDesigner.Properties;
using static PortalBuilder.IDE.oXWorkSpace;
using PortalBuilder.IDE;
using CalriVio.Services;

namespace ixraNor.ModelDesigner
{
	[oXMenuItemAttribute(@"PortalBuider\MainMenu\Edit\Undo\", 0)]
	public class Undomenu : AbstractMenuCommand
	{
		public Undomenu()
		{
			base.Path = @"PortalBuider\MainMenu\Edit\Undo\";
			base.Index = 0;
			base.Text = cydeNex.Language.GetString("STR_UNDO");
			m_Icon =ixraNor.ModelDesigner.Properties.Resources.Undo;
		}
		public override object Run()
		{
			// The factory's return value is passed back unchanged; the Undo command itself returns
			// null.
			return oXCommndFactory.Factory.ExecudeCommand("Undo", null);
		}
		/// <summary>
		/// Recomputed whenever the parent menu pops up rather than tracked through events, so it
		/// reflects the designer at that moment.
		/// </summary>
		public override void OnParentPopup()
		{
			base.OnParentPopup();
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null) 
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					this.IsEnabled = tmp.AllowUndo;
					return;
				}
			this.IsEnabled = false;
		}
	}

	[oXMenuItemAttribute(@"PortalBuider\MainMenu\Edit\Redo\", 1)]
	public class Redomenu : AbstractMenuCommand 
	{
		public Redomenu()
		{
			base.Path = @"PortalBuider\MainMenu\Edit\Redo\";
			base.Index = 1;
			base.Text = cydeNex.Language.GetString("STR_REDO");
			m_Icon = global::ixraNor.ModelDesigner.Properties.Resources.Redo;
			// Together with Delete's m_BeginSeparator, this flag marks the edges of the Cut, Copy
			// and Paste group.
			m_EndSeparator = true;
		}
		public override object Run()
		{
			return oXCommndFactory.Factory.ExecudeCommand("Redo", null);
		}

		public override void OnParentPopup()
		{
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null) 
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					this.IsEnabled = tmp.AllowRedo;
					return;
				}
			this.IsEnabled = false;
		}
	}

	[oXMenuItemAttribute(@"PortalBuider\MainMenu\Edit\Cut", 2)]
	public class Cutmenu : AbstractMenuCommand
	{
		public Cutmenu()
		{
			base.Path = @"PortalBuider\MainMenu\Edit\Cut";
			base.Index = 2;
			base.Text = cydeNex.Language.GetString("STR_ELEMENT_CUT");
			m_Icon = global::ixraNor.ModelDesigner.Properties.Resources.Cut;
		}
		public override object Run()
		{
			// The Cut command checks AllowCut again, so a stale enabled state here cannot make it
			// cut when the designer disallows it.
			return oXCommndFactory.Factory.ExecudeCommand("Cut", null);
		}

		public override void OnParentPopup()
		{
			base.OnParentPopup();
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null) 
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					this.IsEnabled = tmp.AllowCut;
					return;
				}
			this.IsEnabled = false;
		}
	}

	[oXMenuItemAttribute(@"PortalBuider\MainMenu\Edit\Copy", 3)]
	public class Copymenu : AbstractMenuCommand
	{
		public Copymenu()
		{
			base.Path = @"PortalBuider\MainMenu\Edit\Copy";
			base.Index = 3;
			base.Text = cydeNex.Language.GetString("STR_ELEMENT_COPY");
			m_Icon = global::ixraNor.ModelDesigner.Properties.Resources.Copy;
		}
		public override object Run()
		{
			return oXCommndFactory.Factory.ExecudeCommand("Copy", null);
		}

		public override void OnParentPopup()
		{
			base.OnParentPopup();
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					this.IsEnabled = tmp.AllowCopy;
					return;
				}
			this.IsEnabled = false;
		}
	}

	[oXMenuItemAttribute(@"PortalBuider\MainMenu\Edit\Paste", 4)]
	public class Pastemenu : AbstractMenuCommand 
	{
		public Pastemenu()
		{
			base.Path = @"PortalBuider\MainMenu\Edit\Paste";
			base.Index = 4;
			base.Text = cydeNex.Language.GetString("STR_PASTE");
			m_Icon = global::ixraNor.ModelDesigner.Properties.Resources.Paste;
		}
		public override object Run()
		{
			return oXCommndFactory.Factory.ExecudeCommand("Paste", null);
		}

		public override void OnParentPopup()
		{
			base.OnParentPopup();
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					this.IsEnabled = tmp.AllowPaste;
					return;
				}
			this.IsEnabled = false;
		}
	}

	[oXMenuItemAttribute(@"PortalBuider\MainMenu\Edit\Delete", 5)]
	public class Deletemenu : AbstractMenuCommand 
	{
		public Deletemenu()
		{
			base.Path = @"PortalBuider\MainMenu\Edit\Delete";
			base.Index = 5;
			base.Text = cydeNex.Language.GetString("STR_DELETE");
			m_Icon = global::ixraNor.ModelDesigner.Properties.Resources.Delete;
			m_BeginSeparator = true;
		}
		public override object Run()
		{
			// Besides deleting, the Delete command posts the STR_ITEM_DELETED status message
			// whenever the active content is a designer.
			return oXCommndFactory.Factory.ExecudeCommand("Delete", null);
		}

		public override void OnParentPopup()
		{
			base.OnParentPopup();
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					this.IsEnabled = tmp.AllowDelete;
					return;
				}
			this.IsEnabled = false;
		}
	}
}
