/*
 * Shows a property grid under a combo box of objects and follows the workspace's active window. On
 * a window change, content implementing IPropertyGridObject becomes the source: the combo is
 * filled from its GetObjects, and the grid, the combo and the source's selection are kept in sync
 * both ways. A model designer's SelectedElement is instead shown alone as a plain SelectedObject.
 * Grid edits go out as PropertyGridValueChangedArgs, first to this control's event and then to the
 * source's handler. Initialize must run to subscribe to the workspace, and Dispose unsubscribes
 * only when it did.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ixraNor.PropertyGridPad.Properties;

namespace obleRix.PropertyGridPad
{
	public class ucPropertyGridPad : UserControl, PortalBuilder.IDE.IPropertyGridPad
	{
		#region Components

		private System.ComponentModel.IContainer components = null;
		private ComboBox cmbObjects;
		private CalriVio.IDEControls.CustomPropertyGrid m_PropertyGrid;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// The workspace handler is removed only after Initialize ran, because only that call
			// adds it.
			if (disposing && m_IsInitialize)
			{
				PortalBuilder.IDE.oXWorkSpace.WorkSpace.ActivWindowChanged -= new EventHandler(WorkSpace_ActivWindowChanged);
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.cmbObjects = new System.Windows.Forms.ComboBox();
			this.m_PropertyGrid = new CalriVio.IDEControls.CustomPropertyGrid();
			this.SuspendLayout();
			// 
			// cmbObjects
			// 
			this.cmbObjects.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbObjects.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.cmbObjects.FormattingEnabled = true;
			this.cmbObjects.Location = new System.Drawing.Point(0, 0);
			this.cmbObjects.Name = "cmbObjects";
			this.cmbObjects.Size = new System.Drawing.Size(175, 21);
			this.cmbObjects.TabIndex = 1;
			this.cmbObjects.SelectedIndexChanged += new System.EventHandler(this.cmbObjects_SelectedIndexChanged);
			// 
			// m_PropertyGrid
			// 
			this.m_PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_PropertyGrid.Location = new System.Drawing.Point(0, 21);
			this.m_PropertyGrid.Name = "m_PropertyGrid";
			this.m_PropertyGrid.Size = new System.Drawing.Size(175, 129);
			this.m_PropertyGrid.TabIndex = 2;
			// 
			// ucPropertyGridPad
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_PropertyGrid);
			this.Controls.Add(this.cmbObjects);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "ucPropertyGridPad";
			this.Size = new System.Drawing.Size(175, 150);
			this.ResumeLayout(false);

		}

		#endregion

		private string m_Title = "";
		private Bitmap m_Icon = null;
		/// <summary>
		/// Source of the combo's list and the current selection; it is null while the grid shows a
		/// plain SelectedObject.
		/// </summary>
		private PortalBuilder.IDE.IPropertyGridObject m_PropertyGridObject = null;

		public event PortalBuilder.IDE.PropertyGridValueEventHandler PropertyGridValueChanged;
		public ucPropertyGridPad()
		{
			InitializeComponent();

			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Icon = Resource1.PropertyGridPad;
			this.Title = CalriVio.Services.cydeNex.Language.GetString("STR_PROPERTIES_PAD");
			this.m_PropertyGrid.PropertyValueChanged+=new System.Windows.Forms.PropertyValueChangedEventHandler(m_PropertyGrid_PropertyValueChanged);
			this.BackColor =Color.FromArgb(215,215,215);
		}

	
		/// <summary>
		/// Setting this detaches any PropertyGridObject source and leaves the value as the combo's
		/// only entry.
		/// </summary>
		public object SelectedObject
		{
			get
			{
				return m_PropertyGrid.SelectedObject;
			}
			set
			{
				m_PropertyGrid.SelectedObject = value;
				OnSelectedObjectChanged();
			}
		}

		public event EventHandler SelectedGridObjectChanged;

		public PortalBuilder.IDE.IPropertyGridObject PropertyGridObject
		{
			get
			{
				return m_PropertyGridObject;
			}
			// The old source is unsubscribed before the swap so it can no longer drive this pad,
			// and then the combo and grid are rebuilt.
			set
			{
				if (m_PropertyGridObject != null)
				{
					m_PropertyGridObject.SelectedGridObjectChanged -= new EventHandler(m_PropertyGridObject_SelectedGridObjectChanged);
				}

				m_PropertyGridObject = value;
				if (m_PropertyGridObject != null)
				{
					m_PropertyGridObject.SelectedGridObjectChanged += new EventHandler(m_PropertyGridObject_SelectedGridObjectChanged);
				}

				OnPropertyGridObjectChanged();
			}
		}

	#region IPadContent Members

		public string Title
		{
			get
			{
				return m_Title;
			}
			set
			{
				m_Title = value;
				OnTitleChanged();
			}
		}

		public System.Drawing.Bitmap Icon
		{
			get
			{
				return m_Icon;
			}
			set
			{
				m_Icon = value;
				OnIconChanged();
			}
		}

	

		public System.Windows.Forms.Control Control
		{
			get
			{
				return this;
			}
		}

		public void RedrawContent()
		{
			throw new Exception("The method or operation is not implemented.");
		}


		public event System.EventHandler TitleChanged;

		public event System.EventHandler IconChanged;
		#endregion

		private bool m_IsInitialize = false;
		/// <summary>
		/// Until the first active-window change arrives, the grid stays empty.
		/// </summary>
		public void Initialize()
		{
			m_PropertyGrid.SelectedObject = null;
			PortalBuilder.IDE.oXWorkSpace.WorkSpace.ActivWindowChanged+=new EventHandler(WorkSpace_ActivWindowChanged);
			m_IsInitialize = true;
		}

		public bool IsInitialize
		{
			get
			{
				return m_IsInitialize;
			}
		}


		public string PadName
		{
			get
			{
				return "PropertyGridPad";
			}
		}

		private void OnTitleChanged()
		{
			if (TitleChanged!=null)
				TitleChanged(this, EventArgs.Empty);
		}

		private void OnIconChanged()
		{
			if (IconChanged!=null)
				IconChanged(this, EventArgs.Empty);		
		}

		/// <summary>
		/// Combo and grid are cleared first, so a null source or a null GetObjects result leaves
		/// them empty. Each listed object shows its ModelName member as text. Setting SelectedItem
		/// at the end raises SelectedIndexChanged, which writes the same selection back to the
		/// source.
		/// </summary>
		private void OnPropertyGridObjectChanged()
		{
			this.cmbObjects.Items.Clear();
			this.m_PropertyGrid.SelectedObject = null;

			if (m_PropertyGridObject != null)
			{
				System.Collections.IEnumerable objs = m_PropertyGridObject.GetObjects();
				if (objs!=null)
				{
					foreach (object o in objs)
					{
						this.cmbObjects.Items.Add(o);
						this.cmbObjects.DisplayMember = "ModelName";
					}
				}


				this.m_PropertyGrid.SelectedObject = m_PropertyGridObject.SelectedObject;
				this.cmbObjects.SelectedItem = this.SelectedObject;
			}
		}


		/// <summary>
		/// True while the pad mirrors a selection that came from the source, so the combo handler
		/// does not push it back.
		/// </summary>
		private bool bInternalCall = false;
		private void m_PropertyGridObject_SelectedGridObjectChanged(object sender, EventArgs e)
		{
			bInternalCall = true;
			this.m_PropertyGrid.SelectedObject = m_PropertyGridObject.SelectedObject;
			this.cmbObjects.SelectedItem = m_PropertyGridObject.SelectedObject;
			bInternalCall = false;
		}

		/// <summary>
		/// Only the source is told of the user's pick; the grid is not set here.
		/// </summary>
		private void cmbObjects_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_PropertyGridObject!=null && !bInternalCall)
			{
				m_PropertyGridObject.SelectedObject = this.cmbObjects.SelectedItem;
			}
		}

		/// <summary>
		/// The source is dropped before the combo is refilled, so setting SelectedIndex to 0 makes
		/// the combo handler skip its null-source check and do nothing.
		/// </summary>
		private void OnSelectedObjectChanged()
		{
			if (m_PropertyGridObject!=null)
				m_PropertyGridObject.SelectedGridObjectChanged-=new EventHandler(m_PropertyGridObject_SelectedGridObjectChanged);

			m_PropertyGridObject = null;

			this.cmbObjects.Items.Clear();
			if (this.SelectedObject!=null)
			{
				this.cmbObjects.Items.Add(this.SelectedObject);
				this.cmbObjects.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Clearing the source first empties the pad, so a null window or other content leaves it
		/// blank. IPropertyGridObject is tested before IModelDesigner, so content implementing both
		/// is bound as a source.
		/// </summary>
		private void WorkSpace_ActivWindowChanged(object sender, EventArgs e)
		{
			this.PropertyGridObject = null;
			PortalBuilder.IDE.IWorkspaceWindow win = PortalBuilder.IDE.oXWorkSpace.WorkSpace.ActivWindow;
			if (win!=null)
			{
				if (win.WindowContent is PortalBuilder.IDE.IPropertyGridObject)
				{
					this.PropertyGridObject = win.WindowContent as PortalBuilder.IDE.IPropertyGridObject;
					return;
				}
				if (win.WindowContent is PortalBuilder.IDE.IModelDesigner)
				{
					this.SelectedObject = (win.WindowContent as PortalBuilder.IDE.IModelDesigner).SelectedElement;
				}
			}
		}

		private void m_PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Only edits on GridItemType.Property items are forwarded; other item types are
			// ignored.
			switch (e.ChangedItem.GridItemType) 
			{ 
				case GridItemType.Property: 
					OnPropertyGridValueChanged(e);
					break;
			}
		}

		private void OnPropertyGridValueChanged(PropertyValueChangedEventArgs e)
		{
			// The args hold the grid's selected object, the old value, the changed item's current
			// value and its descriptor.
			PortalBuilder.IDE.PropertyGridValueChangedArgs args = new PortalBuilder.IDE.PropertyGridValueChangedArgs(this.m_PropertyGrid.SelectedObject, e.OldValue,e.ChangedItem.Value, e.ChangedItem.PropertyDescriptor);
			if (this.PropertyGridValueChanged!=null)
				this.PropertyGridValueChanged(this, args);
			if (this.m_PropertyGridObject!=null && this.m_PropertyGridObject.PropertyGridValueChanged!=null)
				this.m_PropertyGridObject.PropertyGridValueChanged(this, args);

		}
	}
}
