/*
 * Command classes that the factory runs under the IDs they set as CommandID, the same IDs Addin
 * registers and the menu items and toolbar buttons execute. Each edit command acts only on the
 * active window's content when it is an IModelDesigner, and calls the matching operation only if
 * that designer's Allow flag permits it. With no such content, Run does nothing and returns null.
 * Save and SaveAll report progress through StatusBar string IDs and return whether saving
 * succeeded.
 */
using PortalBuilder.Base;
using static PortalBuilder.IDE.oXWorkSpace;
using PortalBuilder.IDE;

namespace ixraNor.ModelDesigner
{
	public class ModelDesignerCutCommand : AbstractCommand
	{
		public ModelDesignerCutCommand()
		{
			// Same ID as the key Addin registers this type under in the command factory.
			CommandID = "Cut";
		}

		public override object Run()
		{
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					if (tmp.AllowCut)
					{
						tmp.Cut();
					}
				}
			return null;
		}
	}

	public class ModelDesignerPasteCommand : AbstractCommand
	{
		public ModelDesignerPasteCommand()
		{
			CommandID = "Paste";
		}

		public override object Run()
		{
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					if (tmp.AllowPaste)
					{
						tmp.Paste();
					}
				}
			return null;
		}
	}

	public class ModelDesignerDeleteCommand : AbstractCommand
	{
		public ModelDesignerDeleteCommand()
		{
			CommandID = "Delete";
		}

		public override object Run()
		{
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					if (tmp.AllowDelete)
					{
						tmp.Delete();
					}

					StatusBar.SetMessage("STR_ITEM_DELETED");
				}

			return null;
		}
	}

	public class ModelDesignerCopyCommand : AbstractCommand
	{
		public ModelDesignerCopyCommand()
		{
			CommandID = "Copy";
		}

		public override object Run()
		{
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					if (tmp.AllowCopy)
					{
						tmp.Copy();
					}
				}
			return null;
		}
	}

	public class ModelDesignerUndoCommand : AbstractCommand
	{
		public ModelDesignerUndoCommand()
		{
			CommandID = "Undo";
		}

		public override object Run()
		{
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					if (tmp.AllowUndo)
					{
						tmp.Undo();
					}
				}
			return null;
		}
	}

	public class ModelDesignerRedoCommand : AbstractCommand
	{
		public ModelDesignerRedoCommand()
		{
			CommandID = "Redo";
		}

		public override object Run()
		{
			IModelDesigner tmp = null;
			if (WorkSpace.ActivWindow != null)
				if (WorkSpace.ActivWindow.WindowContent is IModelDesigner)
				{
					tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
					if (tmp.AllowRedo)
					{
						tmp.Redo();
					}
				}
			return null;
		}
	}

	public class ModelDesignerSaveCommand : AbstractCommand
	{
		public ModelDesignerSaveCommand()
		{
			CommandID = "Save";
		}

		/// <summary>
		/// Returns null when there is no active designer, otherwise the bool from that designer's
		/// Save.
		/// </summary>
		public override object Run()
		{
			if (WorkSpace.ActivWindow == null)
			{
				return null;
			}
			StatusBar.SetMessage("STR_ITEMS_SAVING");
			IModelDesigner wcn = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
			if (wcn == null)
			{
				return null;
			}
			if (wcn.Save())
			{
				StatusBar.SetMessage("STR_ITEMS_SAVED");
				return true;
			}
			else
			{
				StatusBar.SetMessage("STR_READY");
				return false;
			}
		}
	}

	public class ModelDesignerSaveAllCommand : AbstractCommand
	{
		public ModelDesignerSaveAllCommand()
		{
			CommandID = "SaveAll";
		}

		public override object Run()
		{
			// Starts true, so a workspace with no dirty designers reports success.
			bool ret = true;
			StatusBar.SetMessage("STR_ITEMS_SAVING");
			foreach (IWindowContent wc in WorkSpace.WindowContents)
			{
				IModelDesigner wcn = wc as IModelDesigner;
				if (wcn != null)
				{
					if (wcn.IsDirty)
					{
						// Every dirty designer is saved even after an earlier failure, and ret
						// keeps any failure; for example, results true, false, true give false.
						bool tmp = wcn.Save();
						ret = (!ret) ? false : tmp;
					}
				}
			}
			// As for a single save, a failure resets the status to ready.
			StatusBar.SetMessage(ret ? "STR_ITEMS_SAVED" : "STR_READY");
			return ret;
		}
	}
}
