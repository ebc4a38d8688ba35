/*
 * Toolbar buttons that ToolBarCommandProvider places in its nine slots. Most buttons run their
 * command through the command factory by ID, the same route the Edit menu takes, while Undo and
 * Redo call the active IModelDesigner directly after checking AllowUndo or AllowRedo. Every button
 * except Open and the separator starts disabled, and the provider's workspace handlers enable them
 * later. ToolTip holds a string ID such as STR_SAVE, the same form the menu items pass to
 * cydeNex.Language.GetString.
 */
using PortalBuilder.IDE;
using ixraNor.ModelDesigner.Properties;
using PortalBuilder.Base;
using static PortalBuilder.IDE.oXWorkSpace;

namespace ixraNor.ModelDesigner
{
	public class SaveButton : AbstractToolbarButton
	{
		public SaveButton()
		{
			Name = "Save";
			ToolTip = "STR_SAVE";
			IsEnabled = false;
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Save;
		}

		public override void Run()
		{
			oXCommndFactory.Factory.ExecudeCommand("Save", null);
		}
	}
	public class CopyButton : AbstractToolbarButton
	{
		public CopyButton()
			: base()
		{
			Name = "Copy";
			IsEnabled = false;
			ToolTip = "STR_ELEMENT_COPY";
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Copy;
		}
		public override void Run()
		{
			oXCommndFactory.Factory.ExecudeCommand("Copy", null);
		}
	}
	public class PasteButton : AbstractToolbarButton
	{
		public PasteButton()
			: base()
		{
			Name = "Paste";
			IsEnabled = false;
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Paste;
			ToolTip = "STR_PASTE";
		}
		public override void Run()
		{
			oXCommndFactory.Factory.ExecudeCommand("Paste", null);
		}
	}
	public class CutButton : AbstractToolbarButton
	{
		public CutButton()
			: base()
		{
			Name = "Cut";
			IsEnabled = false;
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Cut;
			ToolTip = "STR_ELEMENT_CUT";
		}
		public override void Run()
		{
			oXCommndFactory.Factory.ExecudeCommand("Cut", null);
		}
	}

	public class UndoButton : AbstractToolbarButton
	{
		public UndoButton()
		{
			m_Image = null;
			m_Name = "Undo";
			ToolTip = "STR_UNDO";
			IsEnabled = false;
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Undo;
		}

		public override void Run()
		{
			if (WorkSpace.ActivWindow != null)
			{
				// Does nothing when no window is active, the content is not a designer, or undo is
				// not allowed; these are the checks ModelDesignerUndoCommand also makes.
				IModelDesigner cc = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
				if (cc != null)
				{
					if (cc.AllowUndo)
					{
						cc.Undo();
					}
				}
			}
		}
	}
	public class RedoButton : AbstractToolbarButton
	{
		public RedoButton()
		{
			m_Image = null;
			m_Name = "Redo";
			m_ToolTip = "STR_REDO";
			IsEnabled = false;
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Redo;
		}

		public override void Run()
		{
			if (WorkSpace.ActivWindow != null)
			{
				IModelDesigner cc = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
				// Same checks as Undo, using AllowRedo, so Redo is skipped when the active content
				// is not a designer.
				if (cc != null)
				{
					if (cc.AllowRedo)
					{
						cc.Redo();
					}
				}
			}
		}
	}

	public class Separator : AbstractToolbarSeparator
	{
		public Separator()
			: base()
		{
			IsEnabled = true;
		}

		public override void Run()
		{
		}

	}
	public class SaveAllButton : AbstractToolbarButton
	{
		public SaveAllButton()
			: base()
		{
			Name = "SaveAll";
			m_ToolTip = "STR_SAVE_ALL";
			IsEnabled = false;
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Save_All;
		}

		public override void Run()
		{
			oXCommndFactory.Factory.ExecudeCommand("SaveAll", null);
		}
	}
	public class OpenButton : AbstractToolbarButton
	{
		public OpenButton() : base()
		{
			Name = "Open";
			m_ToolTip = "STR_OPEN";
			// No handler in the provider touches slot 0, so Open stays enabled whatever window is
			// active.
			IsEnabled = true;
			m_Image = global::ixraNor.ModelDesigner.Properties.Resources.Folder_Open;
		}

		public override void Run()
		{
			oXCommndFactory.Factory.ExecudeCommand("Open", null);
		}
	}

}
