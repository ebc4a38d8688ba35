/*
 * Hosts a pad content object inside a dock panel. The parameterized constructor first runs the
 * default one, which sets up layout and makes closing hide the panel. It then takes the content's
 * title, icon and control. The stored content also names the panel when the dock layout is saved.
 * Dispose detaches the hosted control and drops the content before releasing designer components.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Security.Permissions;

using WeifenLuo.WinFormsUI;

namespace obleRix.Workspace
{
	/// <summary>
	/// This is the base class for all pad's
	/// </summary>
	public class WorkspacePad : DockContent
	{

		#region Constructors and Destructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public WorkspacePad()
		{
			InitializeComponent();
			// Closing the pad only hides it, so the same instance and its hosted control can be
			// shown again.
			base.DockHandler.HideOnClose = true;
		}

		/// <summary>
		/// Parameterized constructor
		/// </summary>
		public WorkspacePad(PortalBuilder.IDE.IPadContent padContent)
			: this()
		{
			// padContent must not be null, because its Title, Icon and Control are read below
			// without checks.
			m_PadContent = padContent;
			TabText = padContent.Title;

			// The content's image becomes the window icon through a native icon handle; with no
			// image the pad keeps its default icon.
			if (m_PadContent.Icon != null)
				Icon = Icon.FromHandle(m_PadContent.Icon.GetHicon());

			// The content's own control fills the pad, which is why Dispose clears Controls first.
			Controls.Add(m_PadContent.Control);
		}

        public static explicit operator CPropertyGridObject(WorkspacePad wsPad)
        {
            if (wsPad == null)
                return null;

            return null;
        }

        public class CPropertyGridObject : PortalBuilder.IDE.IPropertyGridObject
        {
            public CPropertyGridObject()
            {
            }

            #region IPropertyGridObject Members

            public System.Collections.IEnumerable GetObjects()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public event EventHandler SelectedGridObjectChanged;

            public object SelectedObject
            {
                get
                {
                    throw new Exception("The method or operation is not implemented.");
                }
                set
                {
                    throw new Exception("The method or operation is not implemented.");
                }
            }

            public PortalBuilder.IDE.PropertyGridValueEventHandler PropertyGridValueChanged
            {
                get
                {
                    throw new Exception("The method or operation is not implemented.");
                }
            }

            #endregion
        }
		#endregion Constructors and Destructor

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private PortalBuilder.IDE.IPadContent m_PadContent;

		/// <summary>
		/// Cleaned up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Clearing the hosted controls before base disposal keeps the content's control from
			// being disposed along with the pad.
			Controls.Clear();
			m_PadContent = null;
			TabText =String.Empty;
			Icon=null;
		
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// WorkspacePad
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "WorkspacePad";
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region Public Methods
		/// <summary>
		/// The content's PadName identifies this pad in saved dock layouts; without content the
		/// docking library's default string is used.
		/// </summary>
		protected override string GetPersistString()
		{
			if (m_PadContent!=null)
			{
				return m_PadContent.PadName;
			}
			return base.GetPersistString();
		}
		/// <summary>
		/// Null for pads built with the default constructor and after Dispose.
		/// </summary>
		public PortalBuilder.IDE.IPadContent PadContent
		{
			get
			{
				return m_PadContent;
			}
		}
		#endregion Public Methods
	} //class
} //namespace
