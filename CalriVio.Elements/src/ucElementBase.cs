/*
 * A Windows Forms control for one layout element on a zoomable design page. It keeps position and
 * size in model units at 100% zoom and mirrors them into the control's Location and Size scaled by
 * Zoom/100. Setters and resize handlers rebuild a cached path, brush, pen and background image
 * that OnPaint uses. The element saves and loads itself with BinaryFormatter, and cloning uses the
 * same reflection over the IInfoElement and IInfoBaseModel properties. Start and Stop switch
 * presentation mode, which blocks mouse editing and makes Zoom read as 100. Editing actions reach
 * the host only through the raised events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using CalriVio.IDEControls.FileAPI;
using CalriVio.Model;
using PortalBuilder.Base.Inercept;
using System.Runtime.Serialization;

namespace CalriVio.Elements
{
	/// <summary>
	/// Serialization is custom: GetObjectData writes the interface properties by name, and the
	/// protected constructor reads them back through the property setters.
	/// </summary>
	[Serializable]
	public class ucElementBase : CalriVio.IDEControls.Resizable , IInfoElement , IInfoBaseModel , INotifyPropertyChange , ISerializable , ICloneable
	{

		#region Events
		
		/// <summary>
		/// Raised from ucElementBase_OnControlSelected, which is attached to the inherited
		/// OnControlSelected event in both constructors.
		/// </summary>
		public event ElementActionHandler ElementSelected;
		/// <summary>
		/// Raised by DeleteElement, either when called directly or when the inherited
		/// OnControlDelete fires outside presentation mode.
		/// </summary>
		public event ElementActionHandler ElementDeleted;
		/// <summary>
		/// Raised on every assignment to IsDirty, including assignments of false or of an unchanged
		/// value.
		/// </summary>
		public event ElementDirtyHandler ElementIsDirty;
		public event ElementActionHandler ElementCut;
		public event ElementActionHandler ElementCopy;
		/// <summary>
		/// Only carries the requested move type to listeners; the element does not reposition
		/// itself.
		/// </summary>
		public event ElementMoveHandler ElementMove;

		#endregion

		#region Interface members

		#region IInfoElement Members

		/// <summary>
		/// Model coordinates at 100% zoom; the control's own Location and Size are these values
		/// times Zoom/100.
		/// </summary>
		protected Point m_Position = new Point(0,0);
		protected Size m_Size = new Size(300,250);
		protected Color m_BackColor1 = Color.Transparent;
		protected Color m_BackColor2 = Color.Transparent;
		protected string m_BackImagePath = string.Empty;
		protected int m_BorderWidth = 1;
		protected Color m_BorderColor1 = Color.LightGray;
		protected Color m_BorderColor2 = Color.LightGray;
		protected int m_Curvature = 10;
		protected Guid m_VirtualDirID = Guid.Empty; //Not serialized, so in Presentation always set to Empty
		/// <summary>
		/// Zoom in percent, so 100 maps one model unit to one pixel.
		/// </summary>
		protected double m_Zoom = 100;

		[Browsable(false),XmlIgnore()]
		public double Zoom
		{
			get
			{
				// During presentation the stored zoom is ignored but kept, so Start lays the
				// element out at model size.
				return ( m_InPresentation)?100:m_Zoom;
			}
			set
			{
				// Every assignment rescales the control, even when the value does not change.
				m_Zoom = value;
				OnZoomChanged();
			}
		}

		protected string m_Name = string.Empty;
		[DisplayName("Name"),Description("Name of the element."),Category("General")] 
		public string ModelName
		{
			get
			{
				return m_Name;
			}
			set
			{
				// The change is announced with old and new values before the field is written, so
				// handlers still see the old value in the property.
				FirePropertyChanged("ModelName",this.m_Name,value); 
				m_Name = value;
			}
		}

		protected string m_Description = string.Empty;
		[DisplayName("Description"),Description("Description of the element."),Category("General")]
		public string Description
		{
			get
			{
				return this.m_Description;
			}
			set
			{
				FirePropertyChanged("Description",this.m_Description,value); 
				m_Description = value;
			}
		}

		[Browsable(false)]
		public string Type
		{
			get
			{
				// The runtime class name, so a derived element reports its own name.
				return GetType().Name;
			}
		}

		protected string m_DisplayName = string.Empty;
		[DisplayName("Type"),Description("Type of the element."),Category("General")]
		public string DisplayName
		{
			get
			{
				// No setter here; the value stays empty unless a derived class assigns
				// m_DisplayName.
				return this.m_DisplayName;
			}
		}

		protected string m_FileName = string.Empty;
		/// <summary>
		/// FileMode.Create replaces any existing file. ModelFileName is set before serializing, so
		/// ModelDirectory already points at the target folder.
		/// </summary>
		public void Save(string FileName)
		{
			ModelFileName = FileName;
			
			IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			Stream stream = new FileStream(FileName,FileMode.Create,FileAccess.Write,FileShare.None);
			try
			{
				formatter.Serialize(stream,this);
				ModelFileName = FileName;
			}
			finally
			{
				// The stream is closed even when serialization throws.
				stream.Close();
			}
		}

		/// <summary>
		/// Throws FileNotFoundException for a missing file. The cast throws if the stored root
		/// object is not an IInfoBaseModel.
		/// </summary>
		public static IInfoBaseModel Load(string FileName)
		{
			if (!File.Exists(FileName))
				throw new FileNotFoundException("",FileName);
			IInfoBaseModel BaseModel = null;
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// The binder is consulted to map the type names stored in the file to types when
			// deserializing.
			formatter.Binder = new CModelBinder();
			Stream stream = new FileStream(FileName,FileMode.Open,FileAccess.Read);
			try
			{
				BaseModel = (IInfoBaseModel)formatter.Deserialize(stream);
				// Assigned here because the deserialization constructor skips ModelFileName; this
				// also sets ModelDirectory, which background images need.
				BaseModel.ModelFileName = FileName;
			}
			finally
			{
				stream.Close();
			}
			return BaseModel;
		}

		[Browsable(false)]
		public string ModelFileName
		{
			get
			{
				return this.m_FileName;
			}
			set
			{
				m_FileName = value;
				// An empty name leaves ModelDirectory as it was; a name such as "docs\page.bin"
				// sets it to "docs".
				if (m_FileName != string.Empty)
				{
					ModelDirectory = Path.GetDirectoryName(value);
				}
			}
		}

		protected string m_ModelDir = string.Empty;
        
		[Browsable(false)]
		public virtual string ModelDirectory
		{
			get
			{
				return m_ModelDir;
			}
			set
			{
				m_ModelDir = value;
			}
		}
		
		[Browsable(false)]
		public Guid VirtualDirID
		{
			get
			{
				return this.m_VirtualDirID;
			}
			set
			{
				this.m_VirtualDirID = value;
			}
		}

		/// <summary>
		/// Loads the background image, which only succeeds once ModelDirectory is set, for example
		/// after Load.
		/// </summary>
		public virtual void Init()
		{
			SetBackgroundImage();
		}

		#endregion

		#region IInfoDisplayModel Members
		[DisplayName("Position"),Description("Position of the element."),Category("Layout")]
		public Point ModelPosition
		{
			get
			{
				return m_Position;
			}
			set
			{
				// Example: X = 200 at Zoom 150 moves the control to X = 300. That move runs
				// OnLocationChanged, which converts 300 back to 200. With truncation, X = 3 at
				// Zoom 50 gives 1 pixel and maps back to 2.
				FirePropertyChanged("ModelPosition",this.m_Position,value); 
				m_Position = value;
				base.Location = new Point((int)(m_Position.X*Zoom/100),(int)(m_Position.Y*Zoom/100));
				IsDirty = true;
			}
		}

		[DisplayName("Size"),Description("Size of the element.")]
		[Category("Layout")]
		public Size ModelSize
		{
			get
			{
				return m_Size;
			}
			set
			{
				// Same round trip as ModelPosition; the control resize runs OnSizeChanged, which
				// also rebuilds the path, brush and pen.
				FirePropertyChanged("ModelSize",this.m_Size,value); 
				m_Size = value;
				base.Size = new Size((int)(m_Size.Width*Zoom/100),(int)(m_Size.Height*Zoom/100));
				IsDirty = true;
			}
		}

		[DisplayName("Background Color 1"),Description("First color of the background."),Category("Appearance")]
		public Color BackgroundColor1
		{
			get
			{
				return m_BackColor1;
			}
			set
			{
				FirePropertyChanged("BackgroundColor1",this.m_BackColor1,value); 
				this.m_BackColor1 = value;
				// The brush depends on both colors and the gradient mode, so each of these setters
				// rebuilds it.
				SetBackBrush();
			}
		}

		[DisplayName("Background Color 2"),Description("Second color of the background."),Category("Appearance")]
		public Color BackgroundColor2
		{
			get
			{
				return m_BackColor2;
			}
			set
			{
				FirePropertyChanged("BackgroundColor2",this.m_BackColor2,value); 
				this.m_BackColor2 = value;
				SetBackBrush();
			}
		}

		protected GradientModeEnum m_BackGradient;
		[DisplayName("Background Color Gradient"),Description("Type of the background color gradient."),Category("Appearance")]
		public GradientModeEnum BackGradient
		{
			get
			{
				return m_BackGradient;
			}
			set
			{
				FirePropertyChanged("BackGradient",this.m_BackGradient,value); 
				this.m_BackGradient = value;
				SetBackBrush();
			}
		}

		[DisplayName("Background Image Path"),Description("File name of the background image."),Category("Appearance")]
		[Editor(typeof(ElementImagePropertyEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string BackgroundImagePath
		{
			get
			{
				return m_BackImagePath;
			}
			set
			{
				// After construction, replacing a non-empty path first drops the old image from
				// the control and the cache. It then deletes the old file from the Data folder.
				// The image is disposed before the delete because Image.FromFile keeps the file
				// locked while the image lives.
				if (m_IsLoaded && m_BackImagePath != string.Empty)
				{
					if (this.BackgroundImage != null)
						this.BackgroundImage = null;
					if (m_BackgroundImage != null)
					{
						m_BackgroundImage.Dispose();
						m_BackgroundImage = null;
					}
					string ImagePath = Path.Combine(ModelDirectory, "Data", m_BackImagePath);
					if (File.Exists(ImagePath))
						File.Delete(ImagePath);
				}
				m_BackImagePath = value;
				// Loads the new image from ModelDirectory\Data, or clears it when the new path is
				// empty.
				SetBackgroundImage();
			}
		}

		protected bool m_ShowImage = false;
		[Browsable(false)]
		public bool ShowImage
		{
			get
			{
				return m_ShowImage;
			}
			set
			{
				m_ShowImage = value;
			}
		}
				

		[DisplayName("Border Width"),Description("Width of the element border."),Category("Appearance")]
		public virtual int BorderWidth
		{
			get
			{
				return m_BorderWidth;
			}
			set
			{
				FirePropertyChanged("BorderWidth",this.m_BorderWidth,value); 
				this.m_BorderWidth = value;
			}
		}

		[DisplayName("Border Color 1"),Description("First color of the border."),Category("Appearance")]
		public Color BorderColor1
		{
			get
			{
				return m_BorderColor1;
			}
			set
			{
				FirePropertyChanged("BorderColor1",this.m_BorderColor1,value); 
				this.m_BorderColor1 = value;
				// The pen takes both border colors and the gradient mode, so it is rebuilt here.
				SetBorderPen();
			}
		}

		[DisplayName("Border Color 2"),Description("Second color of the border."),Category("Appearance")]
		public Color BorderColor2
		{
			get
			{
				return m_BorderColor2;
			}
			set
			{
				FirePropertyChanged("BorderColor2",this.m_BorderColor2,value); 
				this.m_BorderColor2 = value;
				SetBorderPen();
			}
		}

		protected GradientModeEnum m_BorderGradient;
		[DisplayName("Border Color Gradient"),Description("Type of the border color gradient."),Category("Appearance")]
		public GradientModeEnum BorderGradient
		{
			get
			{
				return m_BorderGradient;
			}
			set
			{
				FirePropertyChanged("BorderGradient",this.m_BorderGradient,value); 
				this.m_BorderGradient = value;
				SetBorderPen();
			}
		}

		protected bool m_RoundedCorners = false;
		[DisplayName("Round Corners"),Description("Determines if the corner of the element should be rounded."),Category("Appearance")]
		public virtual bool RoundedCorners
		{
			get
			{
				return m_RoundedCorners;
			}
			set
			{
				FirePropertyChanged("RoundedCorners",this.m_RoundedCorners,value); 
				// The path is rebuilt after the flag is stored because AdjustedCurve reads
				// RoundedCorners. The inherited m_roundedRectCurve gets the curvature, or 0 when
				// corners are square.
				m_RoundedCorners = value;
				SetRegion();
				if (value)
					m_roundedRectCurve = Curvature;
				else
					m_roundedRectCurve = 0;
			}
		}

		[DisplayName("Curvature"),Description("Curve radius of the rounded corners."),Category("Appearance")]
		public virtual int Curvature
		{
			get
			{
				return m_Curvature;
			}
			set
			{
				FirePropertyChanged("Curvature",this.m_Curvature,value); 
				this.m_Curvature = value;
				// The path always picks up the new curvature, but m_roundedRectCurve only follows
				// it while corners are rounded.
				SetRegion();
				if (this.RoundedCorners )
					m_roundedRectCurve = value;
			}
		}
    
		#endregion

		#region IInfoBaseModel Members

		protected bool m_InPresentation = false;
		protected bool m_Editing = false;
		/// <summary>
		/// Zoom now reads 100, so the control takes exactly its model size and position. Mouse
		/// overrides and the delete handler stop acting on input until Stop.
		/// </summary>
		public virtual void Start()
		{
			m_InPresentation = true;
			DeselectControl();
			base.Size = this.ModelSize;
			base.Location = this.ModelPosition;
		}

		public virtual void Stop()
		{
			// Only clears the flag; the control keeps the size and position set by Start until
			// something rescales it.
			m_InPresentation = false;
		}

		/// <summary>
		/// Edits the element in frmElementConfig at 100% zoom with its selection event unhooked.
		/// Detaches it from its page while the dialog, which is given this element, is open.
		/// Returns true only for OK; an exception is shown by ShowError and gives false.
		/// </summary>
		public virtual bool ShowConfig()
		{
			bool Result = false;
			Control ctlParent = this.Parent;
			Point OldPoint = Location;
			Rectangle oldClientsRect = ClientArea;
			double actZoom = Zoom;
			try
			{
				m_Editing = true;
				Zoom = 100;
				// Unhooked so that selection changes while the dialog has the element do not raise
				// ElementSelected.
				OnControlSelected -= new EventHandler(ucElementBase_OnControlSelected); 
				if (ctlParent != null)
					ctlParent.Controls.Remove(LayoutControl);
				frmElementConfig frmConfig = new frmElementConfig(this);
				if (frmConfig.ShowDialog() == DialogResult.OK)
				{
					Result = true;
				}
				frmConfig.Dispose();
				frmConfig = null;
			}
			catch(Exception e)
			{
				ShowError(e.Message);
			}
			finally
			{
				// The element goes back to its page as it was, even when the dialog failed.
				Zoom = actZoom;
				base.Location = OldPoint;
				ClientArea = oldClientsRect;
                OnControlSelected += new EventHandler(ucElementBase_OnControlSelected);
				if (ctlParent != null)
					ctlParent.Controls.Add(LayoutControl);    
				// Cleared last, so OnDoubleClick cannot reopen the dialog and right-click menus
				// stay off until everything is restored.
				m_Editing = false;
			}
			return Result;
		}

		/// <summary>
		/// Copies the background image from ModelDirectory\Data into DestDir with the shell file
		/// operation. If that copy succeeds, the element points at the copied file's name. A
		/// missing Data folder is created first.
		/// </summary>
		public virtual void CopyResourceFiles(string DestDir)
		{
			//Copy the Background Image
			if (m_BackImagePath != string.Empty)
			{
				string SourceImageDir = Path.Combine(ModelDirectory, "Data");
				if (!Directory.Exists(SourceImageDir))
					Directory.CreateDirectory(SourceImageDir);
				string SourcePath = Path.Combine(SourceImageDir, m_BackImagePath);
				if (File.Exists(SourcePath))
				{
					// A free name is chosen so an existing file in DestDir is not overwritten.
					string DestPath = GetIfFileNameExists(Path.Combine(DestDir, m_BackImagePath));
					// The shell operation is given the handle of the topmost parent control.
					IntPtr hWindowHandle = GetRootParent(this).Handle;
                    
					if (API.APIFileOperation(API.FosFunction.FO_COPY,new string[]{SourcePath},new string[]{DestPath},hWindowHandle,API.FofFlags.FOF_NOCONFIRMATION))
					{
						// Assigned to the field, not the property, because the property setter
						// would delete the old image file in the source Data folder.
						m_BackImagePath = Path.GetFileName(DestPath);
					}
				}
			}
		}		

		/// <summary>
		/// Removes the background image file and clears the path, but only when the file exists in
		/// ModelDirectory\Data.
		/// </summary>
		public virtual void DeleteResourceFiles()
		{
			if (BackgroundImagePath != string.Empty)
			{
				string SourceImageDir = Path.Combine(ModelDirectory, "Data");
				if (!Directory.Exists(SourceImageDir))
					Directory.CreateDirectory(SourceImageDir);
				string ImagePath = Path.Combine(SourceImageDir, BackgroundImagePath);
				if (File.Exists(ImagePath))
				{
					// Clearing the property first disposes the loaded image, which releases the
					// file lock. Once loaded, the setter also deletes the file, and File.Delete
					// does nothing for a file that is already gone.
					BackgroundImagePath = string.Empty;
					File.Delete(ImagePath);
				}
			}
		}

		public void SelectElement()
		{
			SelectControl();
		}

		public void DeselectElement()
		{
			DeselectControl();
		}

		public bool IsElementSelected()
		{
			return this.IsSelected;
		}
  
		protected bool m_IsDirty = false;
		[Browsable(false)]
		public bool IsDirty
		{
			get
			{
				return m_IsDirty;
			}
			set
			{
				m_IsDirty = value;
				if (ElementIsDirty != null)
					ElementIsDirty(this,new ElementDirtyEventArgs(value));

			}
		}

		/// <summary>
		/// The element itself is its layout control; the serialization, clone and restore loops all
		/// exclude this property.
		/// </summary>
		[Browsable(false),XmlIgnore()]
		public Control LayoutControl
		{
			get
			{
				return this;
			}
		}

		[Browsable(false),XmlIgnore()]
		public Icon LayoutIcon
		{
			get
			{
				return null;
			}
		}
        
		/// <summary>
		/// Defaults to 1024 x 768 and is passed to the inherited SetBorders on every assignment;
		/// ShowConfig saves and restores it around the dialog.
		/// </summary>
		protected Rectangle m_ClientArea = new Rectangle(0,0,1024,768);
		[Browsable(false)]
		public Rectangle ClientArea
		{
			get
			{
				return m_ClientArea;
			}
			set
			{
				FirePropertyChanged("ClientArea",this.m_ClientArea,value); 
				m_ClientArea = value;
				base.SetBorders(m_ClientArea);
			}
		}

		#endregion

		#region Additional Interface elements
		
		/// <summary>
		/// This and the next three methods only raise their events; the handlers do the actual
		/// work.
		/// </summary>
		public void DeleteElement()
		{
			if (ElementDeleted != null)
			{
				ElementDeleted(this,new EventArgs());
			}
		}

		public void MoveElement(ElementMoveTypeEnum MoveType)
		{
			if (ElementMove != null)
				ElementMove(this,new ElementMoveEventArgs(MoveType));
		}

		public void CutElement()
		{
			if (ElementCut != null)
				ElementCut(this,new EventArgs());
		}

		public void CopyElement()
		{
			if (ElementCopy != null)
				ElementCopy(this,new EventArgs());
		}

		#endregion
		#endregion

		/// <summary>
		/// False while a constructor runs, so OnSizeChanged, OnLocationChanged and the
		/// BackgroundImagePath setter do not update the model or delete files while initial values
		/// are applied.
		/// </summary>
		protected bool m_IsLoaded = false;
		private System.ComponentModel.IContainer components;

		public ucElementBase()
		{
			// Order matters: setup first, then the default 300 x 250 geometry at 0,0, then the
			// path, brush and pen. m_IsLoaded is set last so the resize and move handlers are
			// skipped until then.
			InitializeComponent();
			this.BackColor = Color.Transparent;
			this.BorderStyle = BorderStyle.None;
			this.Location = ModelPosition;
			this.Size = ModelSize;
			SetRegion();
			SetBackBrush();
			SetBorderPen();
			OnControlSelected +=new EventHandler(ucElementBase_OnControlSelected);
			OnControlDelete +=new EventHandler( ucElementBase_OnControlDelete );
			this.TabStop = false;
			m_IsLoaded = true;
		}

		// Constructor needed to deserialize the object
		protected ucElementBase(SerializationInfo info, StreamingContext context) 
		{
			// Restores each readable entry through its property setter, skipping the names
			// GetObjectData leaves out and Zoom, so m_Zoom stays 100. A stream without an entry
			// raises SerializationException, which is swallowed so that property keeps its
			// default. Null values and read-only properties are skipped too.
			InitializeComponent();
			OnControlSelected +=new EventHandler(ucElementBase_OnControlSelected);
			OnControlDelete +=new EventHandler( ucElementBase_OnControlDelete );

			PropertyInfo [] infos = typeof(IInfoElement).GetProperties();
			foreach (PropertyInfo property in infos)
			{  
				if (property.Name != "LayoutControl" && property.Name != "LayoutIcon" && property.Name != "Zoom")
				{
					try
					{
                        object value = info.GetValue(property.Name,property.PropertyType);                        
						if (value !=null )
						{
							if (property.CanWrite)
								property.SetValue(this,value,null);
						}
					}
					catch ( SerializationException ex){}
				}
			}

			// ModelFileName is skipped here; Load assigns it after the object is built.
			infos = typeof(IInfoBaseModel).GetProperties();
			foreach (PropertyInfo property in infos)
			{  
				if (property.Name != "ModelFileName")
				{
					try
					{
						object value = info.GetValue(property.Name,property.PropertyType);                        
						if (value !=null)
						{
							if (property.CanWrite)
								property.SetValue(this,value,null);
						}
					}
					catch ( SerializationException ex){}
				}
			}

			// The geometry is applied again and the drawing objects rebuilt from the restored
			// values before m_IsLoaded is set.
			this.BackColor = Color.Transparent;
			this.BorderStyle = BorderStyle.None;
			this.Location = ModelPosition;
			this.Size = ModelSize;
			SetRegion();
			SetBackBrush();
			SetBorderPen();
			m_IsLoaded = true;
		}

		/// <summary>
		/// AutoScaleMode None stops font or DPI scaling from changing the control size. The
		/// right-click menu is attached through MouseClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.None;
			this.AutoValidate = AutoValidate.EnablePreventFocusChange;
			this.CausesValidation = false;
			this.Cursor = Cursors.Hand;
			this.Name = "ucElementBase";
			this.MouseClick += new MouseEventHandler(ucElementBase_MouseClick);
			this.ResumeLayout(false);
		}

		~ucElementBase()
		{
			if (m_GraphicPath != null)
				m_GraphicPath.Dispose();
			if (m_BackBrush!= null)
				m_BackBrush.Dispose();
			if (m_BorderPen != null)
				m_BorderPen.Dispose();
			if (m_BackgroundImage != null)
				m_BackgroundImage.Dispose();
		}

		/// <summary>
		/// On explicit disposal, the cached path, brush, pen and image are released along with the
		/// designer components.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			 }
			if (disposing)
			{
				if (m_GraphicPath != null)
					m_GraphicPath.Dispose();
				if (m_BackBrush!= null)
					m_BackBrush.Dispose();
				if (m_BorderPen != null)
					m_BorderPen.Dispose();
				if (m_BackgroundImage != null)
					m_BackgroundImage.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Utility methods
		/// <summary>
		/// Cached drawing objects, each built by its own Set method, which disposes the previous
		/// one before replacing it.
		/// </summary>
		protected GraphicsPath m_GraphicPath;
		protected Brush m_BackBrush;
		protected Pen m_BorderPen;
		protected Image m_BackgroundImage;

		/// <summary>
		/// A loaded background image is stretched over the client rectangle in place of the brush
		/// fill. The border is drawn along the same path as the fill or clip region, then base
		/// painting runs on top.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if (this.m_BackgroundImage == null)
			{
				if (BackGradient == GradientModeEnum.None)
					e.Graphics.FillPath(m_BackBrush,m_GraphicPath);
				else
					e.Graphics.FillPath(m_BackBrush,m_GraphicPath);
			}
			else
				e.Graphics.DrawImage(m_BackgroundImage,this.ClientRectangle);
			
			// A width of 0 or less skips the border; the pen's Inset alignment keeps the stroke
			// inside the path.
			if (BorderWidth > 0)
			{
				if (BorderGradient == GradientModeEnum.None)
					e.Graphics.DrawPath(this.m_BorderPen,m_GraphicPath);
				else
					e.Graphics.DrawPath(this.m_BorderPen,m_GraphicPath);
			}
			base.OnPaint (e);
		}
		#endregion

		#region Events
		/// <summary>
		/// Converts the zoomed size back to model units. For example, a width of 450 at Zoom 150
		/// stores 300. The path, region and gradient brushes depend on the client size, so all are
		/// rebuilt.
		/// </summary>
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged (e);
			if (!m_IsLoaded)
				return;
			Size UnZoomSize = new Size((int)(this.Size.Width*100/Zoom),(int)(this.Size.Height*100/Zoom));
			FirePropertyChanged("ModelSize",this.m_Size,UnZoomSize); 
			m_Size = UnZoomSize;
			SetRegion();
			SetBackBrush();
			SetBorderPen();
			IsDirty = true;
		}

		protected override void OnLocationChanged(System.EventArgs e)
		{
			base.OnLocationChanged (e);
			if (!m_IsLoaded)
				return;
			// Same conversion as OnSizeChanged; a move needs no rebuild because the drawing
			// objects use client coordinates.
			Point UnZoomPosition = new Point((int)(this.Location.X*100/Zoom),(int)(this.Location.Y*100/Zoom));
			FirePropertyChanged("ModelPosition",this.m_Position,UnZoomPosition); 
			m_Position = UnZoomPosition;
			IsDirty = true;
		}

		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			// In presentation mode, mouse input is not passed to the base control, so elements
			// cannot be selected, dragged or resized.
			if (!m_InPresentation )
				base.OnMouseClick(e);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (!m_InPresentation )
				base.OnMouseDown (e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (!m_InPresentation )
				base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (!m_InPresentation )
				base.OnMouseLeave (e);
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (!m_InPresentation)
			{
				base.OnMouseMove (e);
				// In design mode the whole parent is repainted on every mouse move.
				if ( Parent != null )
					Parent.Refresh();
			}
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (!m_InPresentation )
				base.OnMouseUp(e);
		}
  
		protected override void OnDoubleClick(EventArgs e)
		{
			// Blocked while ShowConfig is already running, so a second dialog cannot open for the
			// same element.
			if (!m_InPresentation && !m_Editing)
			{
				base.OnDoubleClick (e);
				ShowConfig();
			}
		}

		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp (e);
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus (e);
		}
		#endregion

		#region Utility methods
		/// <summary>
		/// None and any other value map to Horizontal; the brush and pen builders only call this
		/// for non-None modes.
		/// </summary>
		protected LinearGradientMode GetGradientMode(GradientModeEnum GradientMode)
		{
			switch (GradientMode)
			{
				case GradientModeEnum.Horizontal :
					return LinearGradientMode.Horizontal;
				case GradientModeEnum.Vertical :
					return LinearGradientMode.Vertical;
				case GradientModeEnum.BackwardDiagonal:
					return LinearGradientMode.BackwardDiagonal;
				case GradientModeEnum.ForwardDiagonal:
					return LinearGradientMode.ForwardDiagonal;
				default:
					return LinearGradientMode.Horizontal;
				
			}
		}
	
		/// <summary>
		/// Builds the outline used for fill and border, and sets the control's Region to match.
		/// Fixed3D or square corners use the full client rectangle. Otherwise the shape is inset by
		/// half the border width when the width exceeds 1, else by 1. Example: a 100 x 60 client
		/// area with border 4 and curvature 10 gives inset 2, right 97, bottom 57 and arc diameter
		/// 20.
		/// </summary>
		protected GraphicsPath GetRoundedRectPath()
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			if ( base.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D || !RoundedCorners)
			{
				Rectangle Rect = base.ClientRectangle;
				graphicsPath.AddRectangle(Rect);
				if (base.Region != null)
					base.Region.Dispose();
				base.Region = new Region(base.ClientRectangle);				
			}
			else
			{
				int radius = 0;
				int inset = 1;
				Rectangle Rect = base.ClientRectangle;
				switch (base.BorderStyle)
				{
					case System.Windows.Forms.BorderStyle.FixedSingle:
						if (BorderWidth > 1)
							inset = BorderWidth/2;
						radius = AdjustedCurve;
						break;
					case System.Windows.Forms.BorderStyle.None:
						radius = AdjustedCurve;
						if (BorderWidth > 1)
							inset = BorderWidth/2;
						break;
				}
				if (radius == 0)
				{
					Rect.Inflate(-inset,-inset);
					graphicsPath.AddRectangle(Rect);
				}
				else
				{
					int right = (Rect.Width-1)-inset;
					int bottom = (Rect.Height-1)-inset;
					int diameter = radius * 2;
					// The arcs run clockwise from the top-right corner; GraphicsPath joins
					// consecutive arcs with straight edges, and CloseFigure adds the last edge.
					graphicsPath.AddArc(right-diameter, inset, diameter, diameter, 270f, 90f);
					graphicsPath.AddArc(right-diameter, bottom-diameter, diameter, diameter, 0f, 90f);
					graphicsPath.AddArc(inset, bottom-diameter, diameter, diameter, 90f, 90f);
					graphicsPath.AddArc(inset, inset, diameter, diameter, 180f, 90f);
					graphicsPath.CloseFigure();
					if (base.Region != null)
						base.Region.Dispose();
					// The region clips painting and mouse hit testing, so the rounded corners are
					// outside the control.
					base.Region = new Region(graphicsPath);

				}
			}
			return graphicsPath;
		}

		protected void SetRegion()
		{
			if (m_GraphicPath != null)
				m_GraphicPath.Dispose();
			// The old path is disposed before being replaced; GetRoundedRectPath also replaces the
			// Region.
			m_GraphicPath = GetRoundedRectPath();
		}

		protected void SetBackBrush()
		{
			if (m_BackBrush != null)
				m_BackBrush.Dispose();
			if (BackGradient == GradientModeEnum.None )
			{
				m_BackBrush = new SolidBrush(BackgroundColor1);
			}
			else
			{
				// The gradient spans the current client rectangle, which is why OnSizeChanged
				// rebuilds the brush.
				m_BackBrush = new LinearGradientBrush(this.ClientRectangle,this.BackgroundColor1,this.BackgroundColor2,GetGradientMode(this.BackGradient));
			}
			base.Invalidate();
		}

		protected void SetBorderPen()
		{
			if (m_BorderPen!= null)
				m_BorderPen.Dispose();
			
			if (BorderGradient == GradientModeEnum.None)
				m_BorderPen = new Pen(BorderColor1,BorderWidth*(float)Zoom/100);
			else
			{
				// The pen keeps its own copy of the brush.
				using (LinearGradientBrush borderBrush = new LinearGradientBrush(this.ClientRectangle,this.BorderColor1,this.BorderColor2,GetGradientMode(this.BorderGradient)))
					m_BorderPen = new Pen(borderBrush,BorderWidth*(float)Zoom/100);
			}
			m_BorderPen.Alignment = PenAlignment.Inset;
			base.Invalidate();
		}

		/// <summary>
		/// An empty path releases the image. With no ModelDirectory or no file at
		/// ModelDirectory\Data, the current image is kept and nothing is loaded.
		/// </summary>
		protected void SetBackgroundImage()
		{
			if (this.BackgroundImagePath == string.Empty)
			{
				if (m_BackgroundImage != null)
					m_BackgroundImage.Dispose();
				m_BackgroundImage = null;
				return;
			}
			if (this.ModelDirectory == string.Empty)
				return;
			string path = Path.Combine(ModelDirectory, "Data", BackgroundImagePath);
			if (!File.Exists(path))
				return;
			if (m_BackgroundImage != null)
			{
				m_BackgroundImage.Dispose();
				m_BackgroundImage = null;
			}
			// The file stays locked while this image exists, which is why the callers dispose it
			// before deleting files.
			m_BackgroundImage = Image.FromFile(path);
			base.Invalidate();
		}

		/// <summary>
		/// Releases the image and deletes its file from ModelDirectory\Data but leaves
		/// BackgroundImagePath unchanged.
		/// </summary>
		protected void DeleteBackgroundImage()
		{
			if (BackgroundImagePath != string.Empty)
			{
				if (m_BackgroundImage != null)
					m_BackgroundImage.Dispose();
				if (this.ModelDirectory == string.Empty)
					return;
				string path = Path.Combine(ModelDirectory, "Data", BackgroundImagePath);
				if (File.Exists(path))
 					File.Delete(path);
			}
		}

		/// <summary>
		/// Returns the name unchanged if it is free. Otherwise it appends _1, _2 and so on before
		/// the extension: with "logo.png" and "logo_1.png" taken, it returns "logo_2.png".
		/// </summary>
		protected internal static string GetIfFileNameExists(string FileName)
		{
			if (!File.Exists(FileName))
				return FileName;
			FileInfo file = new FileInfo(FileName);
			string retVal = string.Empty;
			int i =1;
			do
			{
				retVal = Path.Combine(file.DirectoryName, file.Name.Replace(file.Extension,"") + "_" + i.ToString() + file.Extension);
				i++;
			}
			while (File.Exists(retVal));
			return retVal;
		}

		/// <summary>
		/// Copies each readable, writable interface property from this element to ucBase through
		/// the setters. Null values and any exception are skipped, so one failing property does not
		/// stop the rest. Unlike serialization, the second loop also copies ModelFileName.
		/// </summary>
		protected void CloneBase(ucElementBase ucBase)
		{
			PropertyInfo [] infos = typeof(IInfoElement).GetProperties();
			foreach (PropertyInfo info in infos)
			{  
				if (info.Name != "LayoutControl" && info.Name != "LayoutIcon")
				{
					try
					{
						object value = info.GetValue(this,null);
						if (value != null)
						{
							if (info.CanWrite)
								info.SetValue(ucBase,value,null);
						}
					}
					catch
					{}
				}
			}

			infos = typeof(IInfoBaseModel).GetProperties();
			foreach (PropertyInfo info in infos)
			{  
				try
				{
					object value = info.GetValue(this,null);
					if (value != null)
					{
						if (info.CanWrite)
							info.SetValue(ucBase,value,null);
					}
				}
				catch
				{}
			}
		}

		protected void ShowError(string Error)
		{
			// The caption is the localized error string.
			string ErrorCaption = CalriVio.Services.cydeNex.Language.GetString("STR_CALRIVIO_ERROR");
			MessageBox.Show(Error,ErrorCaption,MessageBoxButtons.OK,MessageBoxIcon.Error);		
		}
	
		protected void OnZoomChanged()
		{
			// Both assignments go through OnSizeChanged and OnLocationChanged, which convert the
			// zoomed values back to model units and mark the element dirty.
			this.Size = new Size((int)(this.ModelSize.Width * Zoom/100),(int)(this.ModelSize.Height * Zoom/100));
			this.Location = new Point((int)(ModelPosition.X * Zoom/100),(int)(ModelPosition.Y * Zoom/100));
			this.Invalidate();
		}

		protected void FireOnPropertyChanged(string PropertyName)
		{

		}

		/// <summary>
		/// Walks up Parent links and returns the topmost control; the control itself when it has no
		/// parent.
		/// </summary>
		protected Control GetRootParent(Control ctl)
		{
			if (ctl.Parent != null)
				return GetRootParent(ctl.Parent);
			else
				return ctl;
		}
		#endregion

		#region Event Handlers
		private void ucElementBase_OnControlDelete(object sender, EventArgs e)
		{
			// Delete requests from the base control are ignored during presentation.
			if (!this.m_InPresentation)
				DeleteElement();
		}

		private void ucElementBase_OnControlSelected(object sender, EventArgs e)
		{
			if (ElementSelected != null)
				ElementSelected(this,e);
		}

		private void ucElementBase_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right-clicks outside the config dialog ask the registered menu service for the
			// element context menu. The element is the target, shown at the click point relative
			// to the sender.
			if (e.Button == System.Windows.Forms.MouseButtons.Right && !m_Editing)
			{
				PortalBuilder.Base.IMenuService ms = (PortalBuilder.Base.IMenuService)CalriVio.Services.ixraNorServices.Services.GetService(typeof(PortalBuilder.Base.IMenuService));
				ms.ShowContextMenu("CalriVio\\Elements\\ContextMenu\\Elements\\",this,sender as Control,e.Location);
			}
		}
		#endregion

		#region Additional Propeties
		/// <summary>
		/// Clamps the curvature to half the client width and half its height. With a 40 x 30 client
		/// area and Curvature 25, 25 becomes 20, then 15. It is 0 when corners are square.
		/// </summary>
		private int AdjustedCurve
		{
			get
			{
				int curve = 0;
				if (RoundedCorners)
				{
					if (Curvature>base.ClientRectangle.Width/2)
					{
						curve = this.ClientRectangle.Width/2;
					}
					else
						curve = Curvature;
					if (curve > base.ClientRectangle.Height/2)
						curve = base.ClientRectangle.Height/2;
				}
				return curve;
			}
		}
		#endregion

		#region ISerializable Members

		/// <summary>
		/// Writes every IInfoBaseModel property except ModelFileName, then the IInfoElement
		/// properties except LayoutControl and LayoutIcon, keyed by property name. Values are read
		/// through the runtime type, so derived overrides supply them. Each value must itself be
		/// serializable.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			PropertyInfo [] infos = typeof(IInfoBaseModel).GetProperties();
			Type SourceType = this.GetType();
			foreach (PropertyInfo property in infos)
			{  
				if (property.Name != "ModelFileName")
				{
					object value = SourceType.GetProperty(property.Name).GetValue(this,null);
					info.AddValue(property.Name,value);
				}
			}
			infos = typeof(IInfoElement).GetProperties();
			foreach (PropertyInfo property in infos)
			{
				if (property.Name != "LayoutControl" && property.Name != "LayoutIcon")
				{
					object value = SourceType.GetProperty(property.Name).GetValue(this,null);
					info.AddValue(property.Name,value);
				}
			}
		}
		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			// The copy is always a plain ucElementBase, whatever the runtime type of this element;
			// CloneBase then fills it.
			ucElementBase clone = new ucElementBase();
			CloneBase(clone);
			return clone;
		}

		#endregion

		#region INotifyPropertyChange Members

		public event PropertyChangedHandler PropertyChanged;
		public event PropertyChangingHandler PropertyChanging;

		/// <summary>
		/// Returns true whether or not a handler exists, so handlers cannot cancel a change through
		/// this method.
		/// </summary>
		public bool FirePropertyChanging(string property, object oldValue, object newValue)
		{
			if (PropertyChanging != null)
				PropertyChanging(this,new PortalBuilder.Base.Inercept.PropertyChangingEventArgs(property,oldValue,newValue));
			return true;
		}

		/// <summary>
		/// Setters call this before writing the field, passing both the old and new value.
		/// </summary>
		public void FirePropertyChanged(string property, object oldValue, object newValue)
		{
			if (PropertyChanged != null)
				PropertyChanged(this,new PortalBuilder.Base.Inercept.PropertyChangedEventArgs(property,oldValue,newValue));
		}
		#endregion
	}
}
