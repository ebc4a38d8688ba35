using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace PortalBuilder.Base
{
	/// <summary>
	/// Represents custom attribute for objects that has members to "add" to main menu bar
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class oXMenuItemAttribute : Attribute
	{
		private string m_Path = string.Empty;
		private string m_Label = string.Empty;
		private int m_Index;

		/// <summary>
		/// Label has no constructor argument or setter, so it keeps its empty initial value.
		/// </summary>
		public oXMenuItemAttribute(string path, int index)
		{
			m_Path = path;
			m_Index = index;
		}

		public string Path
		{
			get
			{
				return m_Path;
			}
		}


		public string Label
		{
			get
			{
				return m_Label;
			}
		}

		public int Index
		{
			get
			{
				return m_Index;
			}
		}
	}


	/// <summary>
	/// Fabrika za create na menija
	/// </summary>
	public class CMenuFactory : IMenuFactory
	{
		#region Implement IMenuFactory

		public ContextMenuStrip CretateContexMenu()
		{
			return new CContexMenu();
		}

		#endregion

		/// <summary>
		/// Create menu item
		/// </summary>
		public ToolStripMenuItem CreateMenuItem(IMenuCommand iMenuCommand)
		{
			// The returned item wraps the given command.
			return new CMenuItem(iMenuCommand);
		}

		/// <summary>
		/// Creates separator
		/// </summary>
		public ToolStripItem CreateSeparator()
		{
			ToolStripItem menu = new ToolStripSeparator();
			return menu;
		}


	}

	/// <summary>
	/// Generick kontrukcija
	/// </summary>
	public class CContexMenu : ContextMenuStrip
	{
		public CContexMenu() : base()
		{
		}


		protected override void OnOpening(CancelEventArgs e)
		{
			// The base runs first, so Opening handlers fire before the items are refreshed. The
			// refresh still happens if a handler sets Cancel.
			base.OnOpening(e);
			foreach (ToolStripItem tMenuItem in Items)
			{
				// Only top-level items that implement IMenuCommand are notified. Items in
				// sub-menus are not visited.
				if (tMenuItem is IMenuCommand)
				{
					(tMenuItem as IMenuCommand).OnParentPopup();
				}
			}
		}
	}
}
