/*
 * A base WinForms user control for configuration pads that implements IConfigPad. Each public
 * interface method (RedrawContent, Initialize, Close, Applay, Cancel, Save) forwards to a
 * protected virtual On... hook that subclasses override. By default Initialize sets the
 * initialized flag, Applay and Save report success, and the other hooks do nothing. OnDirtyChanged
 * records the dirty state and raises DirtyChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PortalBuilder.IDE
{
	/// <summary>
	/// Summary description for CBaseConfigPad.
	/// </summary>
	public class CBaseConfigPad : System.Windows.Forms.UserControl, IConfigPad
	{
		#region variables
		protected string	m_Title = "";
		protected int		m_Index = 0;
		protected Bitmap	m_Icon = null;
		protected string	m_Description = "";
		protected bool		m_IsDirty = false;
		protected bool		m_IsInitialize = false;
		private System.ComponentModel.IContainer components = null;

		#endregion
		#region Constructors
		public CBaseConfigPad()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The two-argument constructor chains here first, so every pad gets this gray
			// background and the designer container before its title and index are stored.
			this.BackColor = Color.FromArgb(215, 215, 215);
		}
		public CBaseConfigPad(string title, int index) : this()
		{
			m_Title = title;
			m_Index = index;
		}
		~CBaseConfigPad()
		{
			// base.Dispose(false) calls UserControl's implementation directly and skips this
			// class's override, so components is not touched on the finalizer thread.
			if ( !this.IsDisposed ) 
			{
				// On the finalizer thread only unmanaged state may be released.
				base.Dispose(false);
			}
		}
		#endregion
		#region parent implementation
		protected override void OnLoad(EventArgs e)
		{
			// Filling the parent only at run time lets the designer show the control at its own
			// size.
			if ( !this.DesignMode )
				this.Dock = DockStyle.Fill;
			base.OnLoad (e);
		}
		#endregion
		#region IConfigPad Members
		public string	Title
		{
			get
			{
				return m_Title;
			}
		}
		public Bitmap Icon
		{
			get
			{
				return m_Icon;
			}
			set
			{
				m_Icon = value;
			}
		}
		public Control Control
		{
			get
			{
				return this;
			}
		}
		public void RedrawContent()
		{
			OnRedrawContent();
		}
		public void Initialize()
		{
			OnInitialize();
		}
		public void Close()
		{
			OnClose();
		}
		public bool Applay()
		{
			return OnApplay();
		}
		public void Cancel()
		{
			OnCancel();
		}
		public bool Save()
		{
			return OnSave();
		}
		#endregion
		#region Additional properties
		public bool	isDirty
		{
			get { return m_IsDirty; }
		}
		public bool	IsInitialize
		{
			get { return m_IsInitialize; }
		}

		private event System.EventHandler	m_DirtyChanged;
		public event System.EventHandler	DirtyChanged
		{
			add { m_DirtyChanged += value; }
			remove { m_DirtyChanged -= value; }
		}
		public string	Description
		{
			get { return m_Description; }
		}
		public int		Index
		{
			get { return m_Index; }
		}
		#endregion
		#region Virtual implementation
		protected virtual void OnRedrawContent()
		{
		}
		protected virtual void OnInitialize()
		{
			// Overrides must call base, or IsInitialize stays false.
			m_IsInitialize = true;
		}
		protected virtual void OnClose()
		{
		}
		protected virtual bool OnApplay()
		{
			return true;
		}
		protected virtual void OnCancel()
		{
		}
		protected virtual bool OnSave()
		{
			return true;
		}
		/// <summary>
		/// The flag is set before the event is raised, so handlers reading isDirty see the new
		/// value. The null check covers the case where no handler is attached.
		/// </summary>
		protected virtual void OnDirtyChanged(bool dirty)
		{
			m_IsDirty = dirty;
			if ( m_DirtyChanged != null )
				m_DirtyChanged(this, EventArgs.Empty);
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
