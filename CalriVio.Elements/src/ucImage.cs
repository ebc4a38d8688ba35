/*
 * Element control that shows one image file from the model's Data folder inside an inner ucPic,
 * optionally played through an EfectosTrans transition engine. The serialization constructor,
 * Clone and GetObjectData restore, copy and save the image settings by reflection over the
 * IInfoImage properties. SetImage loads the file and rebuilds the engine on load and on Start, and
 * SetPicLayout keeps the picture inside the border. Setting ImagePath after construction deletes
 * the old file, so m_ImageLoaded stays false while the constructors restore values.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using CalriVio.Model;
using CalriVio.ImageEffects;
using CalriVio.IDEControls;
using CalriVio.IDEControls.FileAPI;
using CalriVio.Services;

namespace CalriVio.Elements
{
	using Factory;

	[Serializable]
	[TypeDescriptionProviderAttribute(typeof(ImageElementTypeDescriptorProvider))]
	public class ucImage : ucElementBase, IInfoImage
	{

		public ucImage()
		{
			Initialize();
			m_ImageLoaded = true;
		}

		/// <summary>
		/// Each IInfoImage property is read back by its name, and an entry missing from the stream
		/// raises SerializationException and is skipped so the property keeps its field default.
		/// Null values and read-only properties are left alone. This runs before m_ImageLoaded is
		/// set, so restoring ImagePath deletes no file.
		/// </summary>
		public ucImage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
            PropertyInfo[] lPropertyInfos = typeof(IInfoImage).GetProperties();
			object lValue;
			foreach(PropertyInfo lPropertyInfo in lPropertyInfos)
			{
				try
				{
					lValue = info.GetValue(lPropertyInfo.Name, lPropertyInfo.PropertyType);
					if(lValue != null && lPropertyInfo.CanWrite)
					{
						lPropertyInfo.SetValue(this, lValue, null);
					}
				}
				catch(System.Runtime.Serialization.SerializationException)
				{
				}
			}
			Initialize();
			m_ImageLoaded = true;
		}

		private void MyInitComponent()
		{
			this.SuspendLayout();
			// 
			// ucImage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "ucImage";
			this.ResumeLayout(false);
		}

		private void Initialize()
		{
			MyInitComponent();
			m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_IMAGE");
			// pic covers the client area inside the border, so its mouse events are forwarded
			// below to the element's own handlers, without which clicks on the picture would not
			// reach the element.
			this.Controls.Add(pic);

			SetPicLayout();
			pic.RoundedCorners = RoundedCorners;
			pic.Curvature = Curvature;
			pic.BorderWidth = BorderWidth;

			pic.BackColor = Color.Transparent;

			pic.BorderStyle = BorderStyle.None;

			pic.MouseEnter += new EventHandler(pic_MouseEnter);
			pic.MouseLeave += new EventHandler(pic_MouseLeave);
			pic.MouseDown += new MouseEventHandler(pic_MouseDown);
			pic.MouseMove += new MouseEventHandler(pic_MouseMove);
			pic.MouseUp += new MouseEventHandler(pic_MouseUp);
			pic.MouseClick += new MouseEventHandler(pic_MouseClick);
			pic.DoubleClick += new EventHandler(pic_DoubleClick);
		}

		~ucImage()
		{
			if(pic != null)
			{
				if(pic.Image != null)
				{
					pic.Image.Dispose();
					pic.Image = null;
				}
			}
		}

		[System.ComponentModel.Description("File name of the image.")]
		[Editor(typeof(ElementImagePropertyEditor), typeof(UITypeEditor))]
		[DisplayName("Image Path")]
		[System.ComponentModel.Category("Appearance")]
		public string ImagePath
		{
			get
			{
				return m_ImagePath;
			}
			// Once the element is loaded, replacing the path deletes the file the old path named
			// in the Data folder. The picture is detached from it and the image, which holds the
			// file open, is released first.
			set
			{
				if(m_ImageLoaded && m_ImagePath != string.Empty)
				{
					if(pic.Image != null)
					{
						pic.Image = null;
					}
					if(m_Image != null)
					{
						m_Image.Dispose();
						m_Image = null;
					}
					// Example: with ModelDirectory M and old path a.png, the file removed is
					// M\Data\a.png, and assigning the same name again deletes it as well.
					string imageFile = System.IO.Path.Combine(ModelDirectory, "Data", m_ImagePath);
					if(System.IO.File.Exists(imageFile))
						System.IO.File.Delete(imageFile);
				}
				m_ImagePath = value;
			}
		}

		[DisplayName("Transition")]
		[System.ComponentModel.Description("Type of transition.")]
		[System.ComponentModel.Category("Behavior")]
		public ImageTransitionEnum Transition
		{
			get
			{
				return m_Transition;
			}
			set
			{
				// Listeners are told the old and new value before the field changes. An existing
				// engine takes the new effect at once; otherwise SetImage passes it on when it
				// builds the engine.
				FirePropertyChanged("Transition", m_Transition, value);
				m_Transition = value;
				if(m_TransitionEngine != null)
				{
					m_TransitionEngine.EfectoActual = value;
				}
			}
		}

		[DisplayName("Transition Duration")]
		[System.ComponentModel.Description("Duration of the transition.")]
		[System.ComponentModel.Category("Behavior")]
		public double TransitionDuration
		{
			get
			{
				return m_TransitionDuration;
			}
			set
			{
				FirePropertyChanged("TransitionDuration", m_TransitionDuration, value);
				m_TransitionDuration = value;
				if(m_TransitionEngine != null)
				{
					// The engine takes a whole number, so the duration is truncated, for example
					// 20.9 becomes 20.
					m_TransitionEngine.VelocidadEfecto = (int)TransitionDuration;
				}
			}
		}

		public override void Start()
		{
			base.Start();
			// SetImage reloads the file and rebuilds the engine. The engine is null after an empty
			// path and otherwise is left over from the last successful load, hence the check. With
			// Transition set to None the engine is never started.
			SetImage();
			if(m_TransitionEngine != null)
			{
				if(Transition != ImageTransitionEnum.None)
				{
					m_TransitionEngine.Start();
				}
			}
		}

		public override void Stop()
		{
			base.Stop();
		}


		public override int BorderWidth
		{
			get
			{
				return base.BorderWidth;
			}
			set
			{
				base.BorderWidth = value;
				pic.BorderWidth = value;
				Invalidate();
			}
		}

		public override bool RoundedCorners
		{
			get
			{
				return base.RoundedCorners;
			}
			set
			{
				base.RoundedCorners = value;
				pic.RoundedCorners = value;
				Invalidate();
			}
		}

		public override int Curvature
		{
			get
			{
				return base.Curvature;
			}
			set
			{
				base.Curvature = value;
				pic.Curvature = value;
				SetPicLayout();
				Invalidate();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			SetPicLayout();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			SetPicLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			SetImage();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if(!m_InPresentation)
			{
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(ModelName + " (" + DisplayName + ")", new Font("Verdana", 10), Brushes.Gray, ClientRectangle, format);
			}
		}

		public override void CopyResourceFiles(string DestDir)
		{
			base.CopyResourceFiles(DestDir);
			if(ImagePath != string.Empty)
			{
				string sourceFile = System.IO.Path.Combine(ModelDirectory, "Data", this.ImagePath);
				if(System.IO.File.Exists(sourceFile))
				{
					// The destination name comes from GetIfFileNameExists. On success only its
					// file name is kept, written to the field so the setter does not delete the
					// source file.
					string destFile = GetIfFileNameExists(System.IO.Path.Combine(DestDir, ImagePath));
                    IntPtr hwnd = GetRootParent(this).Handle;
					if(API.APIFileOperation(API.FosFunction.FO_COPY, new string[] { sourceFile }, new string[] { destFile }, hwnd, API.FofFlags.FOF_NOCONFIRMATION))
					{
						m_ImagePath = System.IO.Path.GetFileName(destFile);
					}
				}
			}
		}

		public override void DeleteResourceFiles()
		{
			base.DeleteResourceFiles();
			// The picture's image is released before the file is removed, since an image loaded
			// from a file keeps that file open.
			if(pic.Image != null)
			{
				pic.Image.Dispose();
				pic.Image = null;
			}
			if(ImagePath != string.Empty)
			{
				// sourceFile is built before ImagePath is cleared, because clearing empties the
				// name the path is made from. With the element loaded, the setter's own clean-up
				// already targets this same file.
				string sourceFile = System.IO.Path.Combine(ModelDirectory, "Data", this.ImagePath);
				if(System.IO.File.Exists(sourceFile))
				{
					ImagePath = string.Empty;
					System.IO.File.Delete(sourceFile);
				}
			}
		}

		public override object Clone()
		{
			// A new ucImage starts with an empty m_ImagePath, so copying ImagePath onto it deletes
			// nothing. Any property that throws is skipped and the rest are still copied.
			ucImage _Image = new ucImage();
			CloneBase(_Image);
            PropertyInfo[] lPropertyInfos = typeof(IInfoImage).GetProperties();
			object lValue;
			foreach(PropertyInfo lPropertyInfo in lPropertyInfos)
			{
				try
				{
					lValue = lPropertyInfo.GetValue(this, null);
					if(lValue != null && lPropertyInfo.CanWrite)
					{
						lPropertyInfo.SetValue(_Image, lValue, null);
					}
				}
				catch(System.Exception)
				{
				}
			}
			return _Image;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
            PropertyInfo[] lPropertyInfos = typeof(IInfoImage).GetProperties();
			Type lType = this.GetType();
			object lValue;
			foreach(PropertyInfo lPropertyInfo in lPropertyInfos)
			{
				// Every IInfoImage property is written under its own name, null values included,
				// using the runtime type's property of that name. These keys are what the
				// serialization constructor reads back.
				lValue = lType.GetProperty(lPropertyInfo.Name).GetValue(this, null);
				info.AddValue(lPropertyInfo.Name, lValue);
			}
		}

		private void SetImage()
		{
			if(ImagePath == string.Empty)
			{
				if(m_Image != null)
				{
					m_Image.Dispose();
				}
				m_Image = null;
				if(pic.Image != null)
				{
					pic.Image.Dispose();
					pic.Image = null;
				}
				if(m_TransitionEngine != null)
				{
					m_TransitionEngine.Dispose();
				}
				m_TransitionEngine = null;
				return;
			}
			// A missing model folder or image file returns early and leaves the current image and
			// engine as they were.
			if(ModelDirectory == string.Empty)
			{
				return;
			}
			if(System.IO.Directory.Exists(ModelDirectory) == false)
			{
				return;
			}
			string fullPath = System.IO.Path.Combine(ModelDirectory, "Data", ImagePath);
			if(System.IO.File.Exists(fullPath) == false)
			{
				return;
			}
			if(m_Image != null)
			{
				m_Image.Dispose();
				m_Image = null;
			}
			if(m_TransitionEngine != null)
			{
				m_TransitionEngine.Dispose();
				m_TransitionEngine = null;
			}
			if(pic.Image != null)
			{
				pic.Image.Dispose();
				pic.Image = null;
			}
			// The old image, engine and picture image are released first. The engine is then built
			// over the new image with the truncated duration and the current effect, and the
			// picture is laid out before it receives the image.
			m_Image = Image.FromFile(fullPath);
			m_TransitionEngine = new EfectosTrans(m_Image, this.pic, "Image", (int)this.TransitionDuration);
			m_TransitionEngine.EfectoActual = this.Transition;
			SetPicLayout();
			pic.Image = m_Image; 

			Invalidate();
		}

		private void SetPicLayout()
		{
			// The border is scaled by Zoom as a percentage. BorderWidth 3 at Zoom 150 gives 450 /
			// 100, kept as 4 pixels, so pic sits at (4, 4) and is 8 pixels narrower and shorter
			// than the element.
			int borderPix = (int)(this.BorderWidth * Zoom / 100);
			pic.Location = new Point(borderPix, borderPix);
			pic.Size = new Size(this.Size.Width - 2 * borderPix, this.Size.Height - 2 * borderPix);	 
		}

		private void pic_MouseUp(object sender, MouseEventArgs e)
		{
			// Forwarding to the base handlers lets dragging and clicking work while the pointer is
			// over the image, and move and up also repaint.
			base.OnMouseUp(e);
			Invalidate();
		}

		private void pic_MouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Invalidate();
		}

		private void pic_MouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		private void pic_MouseLeave(object sender, EventArgs e)
		{
			base.OnMouseLeave(e);
		}

		private void pic_MouseEnter(object sender, EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		private void pic_MouseClick(object sender, MouseEventArgs e)
		{
			base.OnMouseClick(e);
		}

		private void pic_DoubleClick(object sender, EventArgs e)
		{
			base.OnDoubleClick(e);
		}

		/// <summary>
		/// The defaults are no transition and a duration of 20. m_ImageLoaded stays false until a
		/// constructor finishes, which keeps the ImagePath setter from deleting files in the
		/// meantime.
		/// </summary>
		protected ImageTransitionEnum m_Transition = ImageTransitionEnum.None;
		protected string m_ImagePath = string.Empty;
		protected double m_TransitionDuration = 20;

		protected EfectosTrans m_TransitionEngine;

		protected bool m_ImageLoaded = false;

		protected ucPic pic = new ucPic();

		protected System.Drawing.Image m_Image;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ucImage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.IsDirty = true;
			this.ModelPosition = new System.Drawing.Point(15, 15);
			this.Name = "ucImage";
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Builds image elements for the factory under the class name ucImage with a localized name.
	/// Both overloads return a new ucImage and ignore constructorValues.
	/// </summary>
	public class CInfoImageBuilder : CInfoElementBuilder
	{
		public override CInfoElementDescriptor ElementDescription
		{
			get
			{
				CInfoElementDescriptor cElementDescriptor = new CInfoElementDescriptor();
				cElementDescriptor.DisplayName = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_IMAGE");
				cElementDescriptor.ElementName = cElementDescriptor.DisplayName;
				cElementDescriptor.Type = typeof(ucImage).Name;
				return cElementDescriptor;
			}
		}

		protected override IInfoElement Build()
		{
			return new ucImage();
		}

		protected override IInfoElement Build(object[] constructorValues)
		{
			return new ucImage();
		}
	}
}
