/*
 * Keeps the model designer toolbar's buttons in step with the workspace. The constructor builds a
 * fixed nine-slot button array and subscribes to workspace events. On each active window change
 * the provider drops its subscriptions to the previous designer's undo history and selection,
 * reads the new designer's dirty, clipboard and undo states, and subscribes again so later changes
 * in that designer update the buttons. Dirty changes refresh Save and SaveAll, and closing all
 * contents disables everything except Open and the separator.
 */
using System;
using PortalBuilder.IDE;
using static PortalBuilder.IDE.oXWorkSpace;

namespace ixraNor.ModelDesigner
{
	public class ToolBarCommandProvider : IToolBarCommandProvider
	{
		IToolBarCommand[] m_Commands;
		IUndoRedoManager m_UndoRedoManager;
		/// <summary>
		/// Active designer whose selection drives Cut, Copy and Paste; held, as the undo history
		/// is, so its event can be unsubscribed.
		/// </summary>
		IPropertyGridObject m_Selection;

		public ToolBarCommandProvider()
		{
			// Handlers address buttons by slot: 0 Open, 1 Save, 2 SaveAll, 3 separator, 4 Cut, 5
			// Copy, 6 Paste, 7 Undo, 8 Redo; reordering this array means updating every index used
			// below.
			m_Commands = new IToolBarCommand[9];
			m_Commands[0] = new OpenButton();
			m_Commands[1] = new SaveButton();
			m_Commands[2] = new SaveAllButton();
			m_Commands[3] = new Separator();
			m_Commands[4] = new CutButton();
			m_Commands[5] = new CopyButton();
			m_Commands[6] = new PasteButton();
			m_Commands[7] = new UndoButton();
			m_Commands[8] = new RedoButton();
			
			// Apart from Open and the separator, buttons start disabled in their constructors and
			// only these handlers enable them.
			WorkSpace.ActivWindowChanged += new EventHandler(WorkSpace_ActivWindowChanged);
			WorkSpace.DirtyChanged += new EventHandler(WorkSpace_DirtyChanged);
			WorkSpace.AllContentsClosed += new EventHandler(WorkSpace_AllContentsClosed);
		}

		void WorkSpace_AllContentsClosed(object sender, EventArgs e)
		{
			// Open (slot 0) and the separator (slot 3) are left as they are.
			m_Commands[1].IsEnabled = false;
			m_Commands[2].IsEnabled = false;
			m_Commands[4].IsEnabled = false;
			m_Commands[5].IsEnabled = false;
			m_Commands[6].IsEnabled = false;
			m_Commands[7].IsEnabled = false;
			m_Commands[8].IsEnabled = false;
		}
		void WorkSpace_DirtyChanged(object sender, EventArgs e)
		{
			// Save follows only the active designer, while SaveAll follows every open designer, so
			// SaveAll can stay enabled when the active one is clean.
			if (WorkSpace.ActivWindow != null)
			{
				IModelDesigner tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
				if (tmp != null)
				{
					m_Commands[1].IsEnabled = tmp.IsDirty;
				}
			}
			m_Commands[2].IsEnabled = GetIfAnyoneIsDirty();
		}

		void WorkSpace_ActivWindowChanged(object sender, EventArgs e)
		{
			// Unsubscribing first keeps a designer that is no longer active from changing the
			// buttons through its history or selection events.
			if (m_UndoRedoManager != null)
			{
				m_UndoRedoManager.Manager.UndoRedoChange -= Manager_UndoRedoChange;
			}

			m_UndoRedoManager = null;
			if (m_Selection != null)
			{
				m_Selection.SelectedGridObjectChanged -= Designer_SelectionChanged;
			}

			m_Selection = null;
			if (WorkSpace.ActivWindow != null)
			{
				IModelDesigner tmp = WorkSpace.ActivWindow.WindowContent as IModelDesigner;
				if (tmp != null)
				{
					m_Commands[1].IsEnabled = tmp.IsDirty;
					m_Commands[2].IsEnabled = GetIfAnyoneIsDirty();
					m_Commands[4].IsEnabled = tmp.AllowCut;
					m_Commands[5].IsEnabled = tmp.AllowCopy;
					m_Commands[6].IsEnabled = tmp.AllowPaste;
				}

				// Undo and Redo are enabled from the manager only if the content is also an
				// IUndoRedoManager; otherwise there is nothing to undo or redo.
				if (tmp is IUndoRedoManager)
				{
					m_UndoRedoManager = tmp as IUndoRedoManager;
					m_Commands[7].IsEnabled = m_UndoRedoManager.Manager.AllowUndo;
					m_Commands[8].IsEnabled = m_UndoRedoManager.Manager.AllowRedo;
					m_UndoRedoManager.Manager.UndoRedoChange += Manager_UndoRedoChange;
				}
				else
				{
					m_Commands[7].IsEnabled = false;
					m_Commands[8].IsEnabled = false;
				}

				if (tmp is IPropertyGridObject)
				{
					m_Selection = tmp as IPropertyGridObject;
					m_Selection.SelectedGridObjectChanged += Designer_SelectionChanged;
				}
			}
			else
			{
				m_Commands[4].IsEnabled = false;
				m_Commands[5].IsEnabled = false;
				m_Commands[6].IsEnabled = false;
				m_Commands[7].IsEnabled = false;
				m_Commands[8].IsEnabled = false;
			}
		}

		/// <summary>
		/// Returns true at the first dirty designer found; an empty workspace, or one holding no
		/// designers, gives false.
		/// </summary>
		bool GetIfAnyoneIsDirty()
		{
			foreach (IWindowContent ck in WorkSpace.WindowContents)
			{
				IModelDesigner md = ck as IModelDesigner;
				if (md != null && md.IsDirty)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Subscribed only on the history of the designer stored in m_UndoRedoManager, so Undo and
		/// Redo follow the active designer.
		/// </summary>
		void Manager_UndoRedoChange(object sender, EventArgs e)
		{
			m_Commands[7].IsEnabled = m_UndoRedoManager.Manager.AllowUndo;
			m_Commands[8].IsEnabled = m_UndoRedoManager.Manager.AllowRedo;
		}

		/// <summary>
		/// Raised by the active designer when its selection changes.
		/// </summary>
		void Designer_SelectionChanged(object sender, EventArgs e)
		{
			IModelDesigner tmp = sender as IModelDesigner;
			m_Commands[4].IsEnabled = tmp.AllowCut;
			m_Commands[5].IsEnabled = tmp.AllowCopy;
			m_Commands[6].IsEnabled = tmp.AllowPaste;
		}

		#region IToolBarCommandProvider Members

		public IToolBarCommand[] ToolBarCommands
		{
			get { return m_Commands; }
		}
		/// <summary>
		/// Constant ID under which the toolbar service knows this toolbar; Addin removes toolbars
		/// by such IDs.
		/// </summary>
		public string ToolBarID
		{
			get { return "ModelDesignerToolbar"; }
		}

		#endregion
	}
}
