/*
 * Marks its assembly as an add-in and, in BildItems, wires the model designer into the IDE.
 * BildItems hands the assembly to the menu service, registers the edit and save command classes in
 * the command factory under fixed IDs, and adds the shared designer toolbar. It then listens for
 * active window changes, so that content which supplies its own toolbar commands gets its toolbar
 * shown while it is active.
 */
using System;
using System.Collections.Generic;
using PortalBuilder.Base;
using ixraNor.ModelDesigner.Properties;
using CalriVio.Services;
using static PortalBuilder.IDE.oXWorkSpace;
using PortalBuilder.IDE;

[assembly: ixraNor.ModelDesigner.Addin]

namespace ixraNor.ModelDesigner
{
	[AttributeUsage(AttributeTargets.Assembly)]
	public class Addin : AddinAttribute
	{
		/// <summary>
		/// Toolbar provider of the last active content that was one; its toolbar is taken down on
		/// the next active window change.
		/// </summary>
		IToolBarCommandProvider m_ToolBarProvider;
		public override void BildItems()
		{
			base.BildItems();

			// Hands this assembly to the menu service; the menu item classes in it carry
			// oXMenuItemAttribute.
			IMenuService oXMenuService = (IMenuService)CalriVio.Services.ixraNorServices.Services.GetService(typeof(IMenuService));
			oXMenuService.AddMenuCommand(this.GetType().Assembly);

			// These IDs are the keys that the menu items and toolbar buttons pass to
			// ExecudeCommand.
			oXCommndFactory.Factory.AddCommand("Copy", typeof(ModelDesignerCopyCommand));
			oXCommndFactory.Factory.AddCommand("Paste", typeof(ModelDesignerPasteCommand));
			oXCommndFactory.Factory.AddCommand("Cut", typeof(ModelDesignerCutCommand));
			oXCommndFactory.Factory.AddCommand("Delete", typeof(ModelDesignerDeleteCommand));
			oXCommndFactory.Factory.AddCommand("Undo", typeof(ModelDesignerUndoCommand));
			oXCommndFactory.Factory.AddCommand("Redo", typeof(ModelDesignerRedoCommand));
			oXCommndFactory.Factory.AddCommand("Save", typeof(ModelDesignerSaveCommand));
			oXCommndFactory.Factory.AddCommand("SaveAll", typeof(ModelDesignerSaveAllCommand));

			IToolBarService oXToolBarService = (IToolBarService)ixraNorServices.Services.GetService(typeof(IToolBarService));
			// The shared designer toolbar is added once here, apart from the per-content toolbar
			// handled on window changes.
			oXToolBarService.Add(new ToolBarCommandProvider());

			WorkSpace.ActivWindowChanged += new EventHandler(WorkSpace_ActivWindowChanged);
		}

		private void WorkSpace_ActivWindowChanged(object sender, EventArgs e)
		{
			try
			{

				IToolBarService oXToolBarService = (IToolBarService)ixraNorServices.Services.GetService(typeof(IToolBarService));
				// The previous content's toolbar is removed before another is added.
				if (m_ToolBarProvider != null)
				{
					oXToolBarService.Remove(m_ToolBarProvider.ToolBarID);
				}

				if (WorkSpace.ActivWindow != null)
				{
					if (WorkSpace.ActivWindow.WindowContent is IToolBarCommandProvider)
					{
						IToolBarCommandProvider tcp = WorkSpace.ActivWindow.WindowContent as IToolBarCommandProvider;
						oXToolBarService.Add(tcp);
						m_ToolBarProvider = tcp;
					}
				}
			}
			catch
			{
				throw;
			}
		}

	}
}
