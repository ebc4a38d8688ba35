/*
 * Shows a series of image files in a child ucPic, with EfectosTrans running an animated transition
 * between each image and the next one. Image names in ImagePaths are resolved under
 * ModelDirectory\Data; Start loads them, scales each to the control and builds a new engine over
 * the first image. Each EffectEnded event moves to the next image, optionally picking a random
 * transition, and stops after the last image unless Loop is set. Size, border and corner changes
 * are mirrored to the child ucPic and the engine. IInfoSlideShow properties are persisted and
 * cloned through reflection, and CopyResourceFiles and DeleteResourceFiles copy or remove the
 * image files and update ImagePaths.
 */
namespace CalriVio.Elements
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Windows.Forms;
    using CalriVio.IDEControls;
    using CalriVio.IDEControls.FileAPI;
    using CalriVio.ImageEffects;
    using CalriVio.Model;
    using PortalBuilder.Base.Inercept;
    using Point = System.Drawing.Point;
    using Size = System.Drawing.Size;


    [Serializable()]
    [TypeDescriptionProviderAttribute(typeof(SlideShowElementTypeDescriptorProvider))]
    public class ucSlideShow : ucElementBase, IInfoSlideShow, Model.IInfoElement
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Child that displays the images; it is positioned inside the border by SetPicLayout, and
        /// its mouse events are sent on as this control's own.
        /// </summary>
        protected ucPic pic = new ucPic();
        /// <summary>
        /// File names relative to ModelDirectory\Data, not full paths.
        /// </summary>
        protected string[] m_ImagePaths;
        /// <summary>
        /// Scaled copies of the loaded images, in load order; files that were not found leave no
        /// entry, so indexes here need not match ImagePaths.
        /// </summary>
        protected List<System.Drawing.Image> m_Images = new List<System.Drawing.Image>();
        protected ImageTransitionEnum m_Transition = ImageTransitionEnum.None;
        /// <summary>
        /// Created by SetImages only when at least one image loaded; it is null otherwise, and
        /// every user checks for that.
        /// </summary>
        protected EfectosTrans m_TransitionEngine;
        /// <summary>
        /// Index into m_Images of the image currently shown.
        /// </summary>
        protected int m_CurrentImage = 0;
        /// <summary>
        /// Passed to EfectosTrans as VelocidadEfecto after truncation to int.
        /// </summary>
        protected double m_TransitionDuration = 20;
        protected bool m_RandomTransition = true;
        protected bool m_Loop = true;

        public ucSlideShow() { MyInitComponent(); Initialize(); }


        protected override void Dispose(bool disposing) { if (disposing && (components != null)) components.Dispose(); base.Dispose(disposing); }
        private void InitializeComponent() { }

        /// <summary>
        /// Deserialization constructor. IInfoSlideShow properties missing from the stream throw
        /// SerializationException, which is caught, so they keep their field defaults. Initialize
        /// runs afterwards, so the child ucPic picks up the restored border and corner values.
        /// </summary>
        public ucSlideShow(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            MyInitComponent();

            // Get the public properties of IInfoSlideShow
            System.Reflection.PropertyInfo[] pi_IInfoSlideShow = typeof(IInfoSlideShow).GetProperties();
            foreach (System.Reflection.PropertyInfo pInfo in pi_IInfoSlideShow)
            {
                try
                {
                    object value = info.GetValue(pInfo.Name, pInfo.PropertyType);
                    if (value != null && pInfo.CanWrite)
                        pInfo.SetValue(this, value, null);
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                }
            }

            Initialize();
        }
        private void MyInitComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ucSlideShow";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds the child ucPic, applies the current border and corner settings and hooks its mouse
        /// events; both constructors call it once.
        /// </summary>
        private void Initialize()
        {
            this.m_DisplayName = Services.cydeNex.Language.GetString("STR_ELEMENT_SLIDESHOW");

            this.Controls.Add(pic);
            SetPicLayout();
            pic.RoundedCorners = RoundedCorners;
            pic.Curvature = Curvature;
            pic.BorderWidth = BorderWidth;
            pic.BackColor = Color.Transparent;
            pic.BorderStyle = BorderStyle.None;
            pic.MouseEnter += new System.EventHandler(this.pic_MouseEnter);
            pic.MouseLeave += new System.EventHandler(this.pic_MouseLeave);
            pic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pic_MouseDown);
            pic.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pic_MouseMove);
            pic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pic_MouseUp);
            pic.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pic_MouseClick);
            pic.DoubleClick += new System.EventHandler(this.pic_DoubleClick);
        }

        [DisplayName("Image Paths")]
        [Description("Paths of the images for this slide show.")]
        [Category("Appearance")]
        [Editor(typeof(ElementSlideShowPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string[] ImagePaths
        {
            get { return m_ImagePaths; }
            set { m_ImagePaths = value; }
        }

        [DisplayName("Transition")]
        [Category("Behavior")]
        [Description("Type of transition.")]
        public ImageTransitionEnum Transition
        {
            get { return m_Transition; }
            set
            {
                // Reported with the old value before the change; a running engine receives the new
                // effect at once.
                FirePropertyChanged("Transition", m_Transition, value);
                m_Transition = value;

                if (m_TransitionEngine != null)
                    m_TransitionEngine.EfectoActual = value;
            }
        }

        [DisplayName("Transition Duration")]
        [Category("Behavior")]
        [Description("Duration of the transition.")]
        public double TransitionDuration
        {
            get { return m_TransitionDuration; }
            set
            {
                FirePropertyChanged("TransitionDuration", m_TransitionDuration, value);
                m_TransitionDuration = value;

                if (m_TransitionEngine != null)
                    m_TransitionEngine.VelocidadEfecto = (int)TransitionDuration;
            }
        }

        [Description("Determines if a random transition is selected from the list of available transitions.")]
        [Category("Behavior")]
        [DisplayName("Random Transition")]
        public bool RandomTransition
        {
            get { return m_RandomTransition; }
            set
            {
                FirePropertyChanged("RandomTransition", m_RandomTransition, value);
                m_RandomTransition = value;
            }
        }

        [DisplayName("Loop")]
        [Description("Determines if the slide show will continue from the beggining after the last image.")]
        [Category("Behavior")]
        public bool Loop
        {
            get { return m_Loop; }
            set
            {
                FirePropertyChanged("Loop", m_Loop, value);
                m_Loop = value;
            }
        }

        /// <summary>
        /// Reloads the images from disk on every start. The engine is started only when a fixed
        /// transition is chosen or, with None, when RandomTransition is set. With None
        /// and no random choice, the first image stays without animation.
        /// </summary>
        public override void Start()
        {
            base.Start();

            // Images and engine are rebuilt on every start, so ImagePaths or size changes made
            // since the last start are applied here.
            SetImages();

            if (m_TransitionEngine != null)
            {
                if (Transition != ImageTransitionEnum.None)
                {
                    // A fixed transition uses the effect set on the engine in SetImages or by the
                    // Transition setter.
                    m_TransitionEngine.Start();
                }
                else if (RandomTransition)
                {
                    m_TransitionEngine.EfectoActual = GetRandomTransition();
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
            get { return base.BorderWidth; }
            set
            {
                // The child ucPic border follows the element border.
                base.BorderWidth = value;
                pic.BorderWidth = value;
                Invalidate();
            }
        }

        public override bool RoundedCorners
        {
            get { return base.RoundedCorners; }
            set
            {
                base.RoundedCorners = value;
                pic.RoundedCorners = value;
                Invalidate();
            }
        }

        public override int Curvature
        {
            get { return base.Curvature; }
            set
            {
                base.Curvature = value;
                pic.Curvature = value;
                // SetPicLayout is called again here, then the control is repainted.
                SetPicLayout();
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Outside a presentation the control draws its model and display names in gray,
            // centered, as a placeholder.
            if (!m_InPresentation)
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(string.Format("{0} ({1})", ModelName, DisplayName), new Font("Verdana", 10), Brushes.Gray, ClientRectangle, sf);
            }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);

            // The child ucPic is resized at once. Loaded images keep their old scale until the
            // next Start, while the engine gets the new width and height for its drawing.
            SetPicLayout();

            if (m_TransitionEngine != null)
            {
                m_TransitionEngine._AnchoImagen = this.Size.Width;
                m_TransitionEngine._AltoImagen = this.Size.Height;
            }
        }

        protected override void OnLocationChanged(System.EventArgs e)
        {
            base.OnLocationChanged(e);

            SetPicLayout();
        }

        public override void CopyResourceFiles(string DestDir)
        {
            base.CopyResourceFiles(DestDir);

            // Builds three parallel lists, one entry per file that exists: source path,
            // destination path and the index of that name in ImagePaths. Empty names and missing
            // files are skipped and keep their old entries.
            if (this.ImagePaths != null)
            {
                List<string> destPath = new List<string>();
                List<string> sourcePath = new List<string>();
                List<int> destIndex = new List<int>();

                for (int i = 0; i < this.ImagePaths.Length; ++i)
                {
                    if (this.ImagePaths[i] != string.Empty)
                    {
                        string imagesDir = Path.Combine(ModelDirectory, "Data");
                        string sourceFilePath = Path.Combine(imagesDir, this.ImagePaths[i]);

                        if (File.Exists(sourceFilePath))
                        {
                            string destFilePath = Path.Combine(DestDir, this.ImagePaths[i]);
                            // The destination path is passed through GetIfFileNameExists before it
                            // is queued, so the stored name can differ from the source name.
                            destFilePath = GetIfFileNameExists(destFilePath);

                            destPath.Add(destFilePath);
                            sourcePath.Add(sourceFilePath);
                            destIndex.Add(i);
                        }
                    }
                }

                if (sourcePath.Count > 0)
                {
                    // All files are copied in one call, with the window handle of the control
                    // returned by GetRootParent passed to it.
                    IntPtr mainHandle = GetRootParent(this).Handle;

                    // FOF_MULTIDESTFILES pairs each source with the destination at the same
                    // position, and FOF_NOCONFIRMATION suppresses confirmation prompts. ImagePaths
                    // is changed only when the call reports success.
                    if (API.APIFileOperation(API.FosFunction.FO_COPY, sourcePath.ToArray(), destPath.ToArray(), mainHandle, API.FofFlags.FOF_MULTIDESTFILES | API.FofFlags.FOF_NOCONFIRMATION))
                    {
                        // On success the stored paths are replaced by the copies' file names, each in
                        // its own slot, so the element refers to the names used in DestDir.
                        int i = 0;
                        foreach (string fName in destPath)
                        {
                            this.ImagePaths[destIndex[i]] = System.IO.Path.GetFileName(fName);
                            ++i;
                        }
                    }
                }
            }
        }

        public override void DeleteResourceFiles()
        {
            base.DeleteResourceFiles();

            // The shown image is disposed and cleared before the files are deleted.
            if (pic.Image != null)
            {
                pic.Image.Dispose();
                pic.Image = null;
            }

            if (this.ImagePaths != null)
            {
                // Every non-empty name that exists under ModelDirectory\Data is deleted; after
                // that ImagePaths is cleared, so a later Start removes the engine and images.
                for (int i = 0; i < this.ImagePaths.Length; ++i)
                {
                    if (this.ImagePaths[i] != string.Empty)
                    {
                        string imagesDir = Path.Combine(ModelDirectory, "Data");
                        string imageFilePath = Path.Combine(imagesDir, this.ImagePaths[i]);

                        if (File.Exists(imageFilePath))
                        {
                            File.Delete(imageFilePath);
                        }
                    }
                }
            }

            this.ImagePaths = null;
        }

        /// <summary>
        /// Copies every readable, writable IInfoSlideShow property that is not null onto a new
        /// instance after CloneBase; any property whose get or set throws is skipped without
        /// notice.
        /// </summary>
        public override object Clone()
        {
            ucSlideShow SlideShow = new ucSlideShow();
            CloneBase(SlideShow);

            System.Reflection.PropertyInfo[] pi_IInfoSlideShow = typeof(IInfoSlideShow).GetProperties();
            foreach (System.Reflection.PropertyInfo pInfo in pi_IInfoSlideShow)
            {
                try
                {
                    object value = pInfo.GetValue(this, null);
                    if (value != null && pInfo.CanWrite)
                        pInfo.SetValue(SlideShow, value, null);
                }
                catch (Exception)
                {
                }
            }

            return SlideShow;
        }

        /// <summary>
        /// Writes every IInfoSlideShow property under its own name through the runtime type's
        /// public property of that name; the deserialization constructor reads them back by the
        /// same names.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            System.Reflection.PropertyInfo[] prop = typeof(IInfoSlideShow).GetProperties();
            System.Type type = this.GetType();
            foreach (System.Reflection.PropertyInfo pInfo in prop)
            {
                System.Reflection.PropertyInfo pi_ucUserControl = type.GetProperty(pInfo.Name);
                object value = pi_ucUserControl.GetValue(this, null);
                info.AddValue(pInfo.Name, value);
            }
        }

        /// <summary>
        /// Places the child inside the border. Example: a 200 x 150 control with BorderWidth 2 puts
        /// ucPic at (2, 2) with size 195 x 145, that is 200 - 4 - 1 by 150 - 4 - 1.
        /// </summary>
        private void SetPicLayout()
        {
            int borderOffset = this.BorderWidth;

            pic.Location = new Point(borderOffset, borderOffset);
            pic.Size = new Size(Size.Width - (borderOffset * 2) - (this.BorderWidth / 2), Size.Height - (borderOffset * 2) - (this.BorderWidth / 2));
        }

        private void SetImages()
        {
            // With no paths, everything is released: the engine is unhooked and disposed, the
            // child's images are disposed, and every loaded image is disposed and dropped.
            if (this.ImagePaths == null)
            {
                if (m_TransitionEngine != null)
                {
                    m_TransitionEngine.EffectEnded -= this.TransitionEngine_EffectEnded;
                    m_TransitionEngine.Dispose();
                    m_TransitionEngine = null;
                }

                if (pic.Image != null)
                {
                    pic.Image.Dispose();
                    pic.Image = null;
                }

                if (pic.BackgroundImage != null)
                {
                    pic.BackgroundImage.Dispose();
                    pic.BackgroundImage = null;
                }

                foreach (Image img in m_Images)
                {
                    img.Dispose();
                }

                m_Images.Clear();
            }
            else
            {
                // With paths, playback restarts from the first image; the old engine is unhooked
                // before it is disposed so its EffectEnded can no longer reach this control.
                m_Images.Clear();
                m_CurrentImage = 0;

                if (m_TransitionEngine != null)
                {
                    m_TransitionEngine.EffectEnded -= this.TransitionEngine_EffectEnded;
                    m_TransitionEngine.Dispose();
                    m_TransitionEngine = null;
                }

                if (pic.Image != null)
                {
                    pic.Image.Dispose();
                    pic.Image = null;
                }

                if (pic.BackgroundImage != null)
                {
                    pic.BackgroundImage.Dispose();
                    pic.BackgroundImage = null;
                }

                foreach (string imagePath in this.ImagePaths)
                {
                    // Loads in ImagePaths order, skipping files that are missing.
                    SetImage(imagePath);
                }

                if (m_Images.Count > 0)
                {
                    // The engine starts over the first loaded image and animates the child's Image
                    // property, using the truncated TransitionDuration and the current Transition.
                    m_TransitionEngine = new EfectosTrans(m_Images[m_CurrentImage], pic, "Image", (int)TransitionDuration);
                    m_TransitionEngine.EfectoActual = this.Transition;
                    m_TransitionEngine.EffectEnded += this.TransitionEngine_EffectEnded;
                    pic.Image = m_Images[m_CurrentImage];
                }

                this.Invalidate();
            }
        }

        private void SetImage(string ImagePath)
        {
            string imagesDir = Path.Combine(ModelDirectory, "Data");
            // With no Data directory under ModelDirectory nothing is loaded, and with none loaded
            // SetImages creates no engine.
            if (!Directory.Exists(imagesDir))
                return;

            string imageFilePath = Path.Combine(imagesDir, ImagePath);
            if (File.Exists(imageFilePath))
            {
                Image image;
                // Each image is scaled to the client size plus the border width. Example: a 200 x
                // 150 client area with BorderWidth 2 gives a 202 x 152 bitmap. The file's own
                // image is released at once, so the file is not held open.
                using (Image fileImage = Image.FromFile(imageFilePath))
                    image = ResizeBitmap((Bitmap)fileImage, ClientRectangle.Width + this.BorderWidth, ClientRectangle.Height + this.BorderWidth);
                m_Images.Add(image);

                SetPicLayout();
            }
        }

        /// <summary>
        /// Draws the whole source into a new bitmap of the given size, stretching it with no regard
        /// for aspect ratio. The caller owns the returned bitmap.
        /// </summary>
        public Bitmap ResizeBitmap(Bitmap b, int nWidth, int nHeight)
        {
            Bitmap result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(result))
                g.DrawImage(b, 0, 0, nWidth, nHeight);

            return result;
        }

        /// <summary>
        /// Returns a value cast from an index in the range 1 to the name count minus 2, so index 0
        /// and the last index are never picked. Example: 6 names give max 5 and results 1 to 4.
        /// </summary>
        private ImageTransitionEnum GetRandomTransition()
        {
            int max = Enum.GetNames(typeof(ImageTransitionEnum)).Length - 1;
            Random rand = new Random();
            int iRand = rand.Next(1, max);

            return (ImageTransitionEnum)iRand;
        }

        /// <summary>
        /// Mouse events on the child are raised as this control's own, so handlers attached to the
        /// element still receive them; mouse up and move also repaint.
        /// </summary>
        void pic_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
            this.Invalidate();
        }

        void pic_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
            this.Invalidate();
        }

        void pic_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        void pic_MouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        void pic_MouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        void pic_MouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        void pic_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        /// <summary>
        /// Called each time the engine finishes an effect. It advances only during a presentation,
        /// wrapping the index to 0 after the last image. Example with 3 images and Loop off: index
        /// 2 becomes 3, wraps to 0, and the handler returns, so the last image stays and the engine
        /// is not restarted.
        /// </summary>
        private void TransitionEngine_EffectEnded(object sender, EventArgs e)
        {
            if (!m_InPresentation)
                return;

            if (++m_CurrentImage >= m_Images.Count)
                m_CurrentImage = 0;

            if (m_CurrentImage == 0 && !Loop)
                return;

            // The image just shown becomes the child's background, and the engine is given the
            // next image to animate over it.
            this.pic.BackgroundImage = m_TransitionEngine.Image;
            m_TransitionEngine.Image = m_Images[m_CurrentImage];
            if (RandomTransition)
                m_TransitionEngine.EfectoActual = GetRandomTransition();

            m_TransitionEngine.Start();
        }
    }
}
