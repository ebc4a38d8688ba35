/*
 * Hosts a presentation page as a Windows Forms control that holds a collection of elements, draws
 * the page background scaled by a zoom percentage, and plays the elements in a full-screen
 * preview. Elements arrive by drag-and-drop from a library tree, by paste or through SetPage.
 * AddElement hooks their events, adds their layout controls and, while recording is on, pushes an
 * undo step, and the removal paths unhook them again. Each element's resource files are copied
 * into a Data folder beside the model file when it joins the page or when the page is saved to
 * another folder. Page and model properties are written with BinaryFormatter by GetObjectData and
 * read back by reflection in the serialization constructor, after which Init passes the model
 * directory to every element.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using CalriVio.Services;
using CalriVio.Model;
using PortalBuilder.Base;
using PortalBuilder.Base.Undo;
using PortalBuilder.Base.Inercept;
using PortalBuilder.IDE;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace CalriVio.Page
{
    /// <summary>
    /// Summary description for ucPage.
    /// </summary>
    [TypeDescriptionProviderAttribute(typeof(PageTypeDescriptorProvider)), Serializable]
    public class ucPage : UserControl, IInfoPage, IInfoBaseModel, IUndoRedoManager, INotifyPropertyChange, ISerializable
    {
        protected bool m_Scheduled = false;
        protected CalriVio.Model.CInfoElementCollection m_Elements = new CInfoElementCollection();
        protected CalriVio.Model.CInfoSequenceCollection m_Sequences = new CInfoSequenceCollection();
        /// <summary>
        /// Page size in unzoomed pixels, 1024 by 768 until set. AddElement gives new elements this
        /// size as their client area, while OnClientAreaChanged and OnPaint scale it by Zoom.
        /// </summary>
        protected System.Drawing.Size m_Size = new System.Drawing.Size(1024, 768);
        protected System.DateTime m_StartTime = DateTime.Now;
        protected System.DateTime m_EndTime = DateTime.Now;
        private GradientModeEnum m_Gradient = GradientModeEnum.None;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// True from Start until the full-screen form closes. While it is set, Zoom reads as 100,
        /// Start and Preview return at once, and OnPaint leaves out the outline.
        /// </summary>
        protected bool m_InPresentation = false;

        /// <summary>
        /// Full-screen form opened by Preview. Its Tag holds the zoom to restore when the form
        /// closes.
        /// </summary>
        private frmFullScreen m_frmFullScreen = null;

        /// <summary>
        /// Undo/redo manager for the page and its elements. Its RequireUndo flag decides whether
        /// AddElement and RemoveElement record steps, and several methods switch it off around bulk
        /// changes.
        /// </summary>
        private UndoRedoManager m_UndoRedo;

        /// <summary>
        /// Raised on the page's behalf to its host. OnElementDirty goes out for element edits,
        /// moves, cuts, undo and redo; for undo and redo it carries a null element.
        /// </summary>
        public event OnElementActionHandler OnElementSelected;
        public event OnElementActionHandler OnElementDeleted;
        public event OnElementActionHandler OnElementAdded;
        public event OnElementActionHandler OnElementDirty;
        public event EventHandler OnPageSelected;
        public event EventHandler OnPageSizeChanged;

        #region Public Members

        protected Guid m_VirtualDirID = Guid.Empty;
        /// <summary>
        /// Zoom in percent; 100 draws the page at exactly PageSize.
        /// </summary>
        protected double m_Zoom = 100.0f;

        /// <summary>
        /// Builds an empty page with a solid black brush at the default 1024 by 768. The finally
        /// block registers the page with the undo manager and leaves recording off, so no undo step
        /// is kept until Editing or SetPage turns it on.
        /// </summary>
        public ucPage()
        {
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                this.BackColor = System.Drawing.Color.Transparent;

                BorderStyle = System.Windows.Forms.BorderStyle.None;

                // Creates the first back brush before Size is set. OnSizeChanged rebuilds it once
                // the control takes its page size.
                SetBackBrush();

                //Initialize the undo\redo manager
                m_UndoRedo = new UndoRedoManager(this);
                // Recording stays off while the constructor adds elements, so building the page
                // leaves the undo history empty.
                m_UndoRedo.RequireUndo = false;

                this.DoubleBuffered = true;

                //Set page size
                this.Size = m_Size;

                //Add already included elements
                foreach (IInfoElement Element in m_Elements)
                {
                    AddElement(Element);
                }

                this.AutoScroll = false;
            }
            finally
            {
                m_UndoRedo.AddObject(this);
                m_UndoRedo.RequireUndo = false;
            }
        }

        /// <summary>
        /// Called by BinaryFormatter when a saved page is loaded. Each IInfoPage and IInfoBaseModel
        /// property is looked up by name in the stream and written through its setter, so side
        /// effects such as SetBackBrush and OnClientAreaChanged run. An entry missing from the
        /// stream raises SerializationException, which is swallowed, so that field keeps its
        /// default.
        /// </summary>
        protected ucPage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            try
            {
                InitializeComponent();
                this.BackColor = System.Drawing.Color.Transparent;

                BorderStyle = System.Windows.Forms.BorderStyle.None;

                //Initialize the undo\redo manager
                m_UndoRedo = new UndoRedoManager(this);
                m_UndoRedo.RequireUndo = false;

                //Restore the page properties
                System.Reflection.PropertyInfo[] Pi = typeof(IInfoPage).GetProperties();

                foreach (System.Reflection.PropertyInfo p in Pi)
                {
                    // Zoom and Play are not restored, so a loaded page opens at 100% and not
                    // playing.
                    if (p.Name == "Zoom" || p.Name == "Play")
                        continue;

                    try
                    {
                        object value = info.GetValue(p.Name, p.PropertyType);
                        // Null values and read-only properties are skipped, which leaves the field
                        // initializer's value in place.
                        if (value != null && p.CanWrite)
                            p.SetValue(this, value, null);
                    }
                    catch (SerializationException)
                    {
                    }
                }

                //Restore the model properties
                Pi = typeof(IInfoBaseModel).GetProperties();

                foreach (System.Reflection.PropertyInfo p in Pi)
                {
                    // GetObjectData never writes ModelFileName; Load sets it from the path it
                    // opened instead.
                    if (p.Name == "ModelFileName")
                        continue;

                    try
                    {
                        object value = info.GetValue(p.Name, p.PropertyType);
                        if (value != null && p.CanWrite)
                            p.SetValue(this, value, null);
                    }
                    catch (SerializationException)
                    {
                    }
                }

                this.DoubleBuffered = true;

                //Set page size
                this.Size = PageSize;

                this.AutoScroll = false;

                // Init runs after ModelDirectory has been restored, so each element receives the
                // restored folder.
                Init();
            }
            finally
            {
                m_UndoRedo.AddObject(this);
                // Unlike the plain constructor, a loaded page leaves with undo recording on.
                m_UndoRedo.RequireUndo = true;
            }
        }

        ~ucPage()
        {
        }

        /// <summary>
        /// Setting this swaps the collection without hooking the new elements' events or adding
        /// their controls; only AddElement does both.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public CInfoElementCollection Elements
        {
            get { return m_Elements; }
            set { m_Elements = value; }
        }

        /// <summary>
        /// The change event carries the old size before the new one is stored. The elements then
        /// get the zoomed client area, OnPageSizeChanged is raised and the page repaints. The
        /// control's own Size is not changed here; the constructors and SetPage set it separately.
        /// </summary>
        [DescriptionAttribute("Size of the page."), DisplayName("Size"), CategoryAttribute("Layout")]
        public System.Drawing.Size PageSize
        {
            get { return m_Size;  }
            set 
            {
                FirePropertyChanged("PageSize", m_Size, value);
                m_Size = value;
                OnClientAreaChanged();
                if (OnPageSizeChanged != null)
                   OnPageSizeChanged(this, new EventArgs());
                this.Invalidate(); 
            }
        }

        [DescriptionAttribute("Set this to true if the presentation should use start and stop time.")
        , Browsable(false)
        , CategoryAttribute("Behavior")
        , DisplayName("Scheduled")]
        public bool Scheduled
        {
            get { return m_Scheduled; }
            set 
            {
                FirePropertyChanged("Scheduled", m_Scheduled, value);
                m_Scheduled = value;
            }
        }

        [DescriptionAttribute("Start time of the presentation."), DisplayName("Start Time"), CategoryAttribute("Behavior")]
        public System.DateTime StartTime
        {
            get { return m_StartTime; }
            set 
            {
                FirePropertyChanged("StartTime", m_StartTime, value);
                m_StartTime = value; 
            }
        }

        [DescriptionAttribute("End time of the presentation."), DisplayName("End Time"), CategoryAttribute("Behavior")]
        public System.DateTime EndTime
        {
            get { return m_EndTime; }
            set 
            {
                FirePropertyChanged("EndTime", m_EndTime, value);
                m_EndTime = value; 
            }
        }

        /// <summary>
        /// Percentage scale. While presenting, the getter reports 100 whatever value is stored. The
        /// setter raises the change with the requested value, then clamps zero or negative values
        /// to 1, so setting -20 stores 1 (1%), and pushes the stored zoom to every element.
        /// </summary>
        [XmlIgnore]
        [DescriptionAttribute("Zoom of the page."), DisplayName("Zoom"), Category("Layout")]
        public double Zoom
        {
            get
            {
                if (m_InPresentation)
                    return 100.0f;

                return m_Zoom;
            }
            set
            {
                FirePropertyChanged("Zoom", m_Zoom, value);

                m_Zoom = value;
                if (m_Zoom <= 0.0f)
                {
                   m_Zoom = 1; 
                }
                OnZoomChanged();
                this.Invalidate();
            }
        }

        private Color m_BackgroundColor1 = Color.Black;

        /// <summary>
        /// Each background setter rebuilds the brush, so the next paint uses the new colors or
        /// gradient.
        /// </summary>
        [CategoryAttribute("Appearance"), DisplayName("Background Color 1"), DescriptionAttribute("First color of the background.")]
        public Color BackgroundColor1
        {
            get { return m_BackgroundColor1; }
            set
            {
                FirePropertyChanged("BackgroundColor1", m_BackgroundColor1, value);
                m_BackgroundColor1 = value;
                SetBackBrush();
            }
        }

        private Color m_BackgroundColor2 = Color.Black;

        [DescriptionAttribute("Second color of the background."), Category("Appearance"), DisplayName("Background Color 2")]
        public Color BackgroundColor2
        {
            get { return m_BackgroundColor2; }
            set
            {                
                FirePropertyChanged("BackgroundColor2", m_BackgroundColor2, value);
                m_BackgroundColor2 = value;
                SetBackBrush();
            }
        }
        
        [DescriptionAttribute("Type of the background color gradient."), Category("Appearance"), DisplayName("Background Color Gradient")]
        public GradientModeEnum BackGradient
        {
            get { return m_Gradient; }
            set
            {
                FirePropertyChanged("BackGradient", m_Gradient, value);
                m_Gradient = value;
                SetBackBrush();
            }
        }

        #endregion

        /// <summary>
        /// Starts each non-null element, then marks the page as presenting. A second call while
        /// presenting returns at once.
        /// </summary>
        public void Start()
        {
            if (m_InPresentation)
                return;

            foreach (IInfoElement Element in m_Elements)
            {
                if (Element != null)
                {
                   Element.Start();
                }
            }

            m_InPresentation = true;
        }

        /// <summary>
        /// Runs when the preview form closes. It clears the presenting flag first, so the Zoom
        /// getter returns the stored value again. It then stops the elements, restores the zoom
        /// that Preview kept in the form's Tag, and disposes the form.
        /// </summary>
        private void m_frmFullScreen_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_InPresentation = false;

            if (m_frmFullScreen != null)
            {
                foreach (IInfoElement Element in m_Elements)
                {
                    if (Element != null)
                    {
                        Element.Stop();
                    }
                }

                if (m_frmFullScreen.Tag != null)
                {
                    // Preview stored a boxed double in the Tag, so the cast unboxes the zoom the
                    // editor had before the preview.
                    Zoom = (double)m_frmFullScreen.Tag;
                }

                m_frmFullScreen.Dispose();
            }
        }

        /// <summary>
        /// Stops the elements and closes any preview form. Closing raises FormClosed, whose handler
        /// stops the elements again and clears the presenting flag.
        /// </summary>
        public void Stop()
        {
            foreach (IInfoElement Element in m_Elements)
            {
                if (Element != null)
                {
                    Element.Stop();
                }
            }

            if (m_frmFullScreen != null)
            {
               m_frmFullScreen.Close();
            }
        }

        /// <summary>
        /// Detaches each element that has a layout control: its control leaves the page, it is
        /// stopped, the page's handlers are unhooked and the control is disposed. Removing an item
        /// shifts the later items down, so i is stepped back to visit the same index again.
        /// Elements without a layout control stay in the list until the final Clear, and the list
        /// is then replaced by a new empty collection.
        /// </summary>
        public void Close()
        {
            for (int i = 0; i < m_Elements.Count; i++)
            {
               IInfoElement Element = m_Elements[i];
               if (Element.LayoutControl != null)
               {
                   if (this.Controls.Contains(Element.LayoutControl))
                   {
                       this.Controls.Remove(Element.LayoutControl);
                   }

                   (Element as Control).Parent = null;
                   Element.Stop();

                   Element.ElementSelected   -= new ElementActionHandler(Element_ElementSelected);
                   Element.ElementDeleted    -= new ElementActionHandler(Element_ElementDeleted);
                   Element.ElementIsDirty    -= new ElementDirtyHandler(Element_ElementIsDirty);
                   Element.ElementCopy       -= new ElementActionHandler(Element_ElementCopy);
                   Element.ElementCut	     -= new ElementActionHandler(Element_ElementCut);
                   Element.ElementMove	     -= new ElementMoveHandler(Element_ElementMove);

                   if ((Element as Control).Parent != null)
                   {
                      (Element as Control).Parent.Controls.Remove(Element as Control);
                      (Element as Control).Parent = null;
                   }

                   (Element as Control).Dispose();

                   m_Elements.Remove(Element);
                   i--;
                   Element = null;
               }
            }

            m_Elements.Clear();
            m_Elements = null;
            m_Elements = new CInfoElementCollection();
        }

        #region IInfoPage Members

        /// <summary>
        /// Setting true starts the elements in place, without opening a preview form; setting false
        /// calls Stop.
        /// </summary>
        [Browsable(false)]
        public bool Play
        {
            get { return m_InPresentation; }
            set
            {
                if (value)
                    Start();
                else
                    Stop();
            }
        }

        /// <summary>
        /// Where the page's face is drawn (its top left corner) and its size, in pixels of a
        /// display of GraphicsDPIx x GraphicsDPIy.
        /// </summary>
        [Browsable(false)]
        public Point FacePosition
        {
            // The face starts at the control's origin.
            get { return Point.Empty; }
        }

        [Browsable(false)]
        public Size FaceSize
        {
            // PageSize scaled by Zoom and truncated to whole pixels. For example, 1024 by 768 at
            // 75% gives 768 by 576.
            get { return new Size((int)(PageSize.Width * Zoom / 100.0f), (int)(PageSize.Height * Zoom / 100.0f)); }
        }

        [Browsable(false)]
        public float GraphicsDPIx
        {
            // Each read creates a temporary Graphics for the control, takes its resolution and
            // disposes it.
            get { using (Graphics g = CreateGraphics()) return g.DpiX; }
        }

        [Browsable(false)]
        public float GraphicsDPIy
        {
            get { using (Graphics g = CreateGraphics()) return g.DpiY; }
        }

        public event SchedulePresentationHandler ScheduleStart;
        public event SchedulePresentationHandler ScheduleEnd;

        [Browsable(true), Category("General"), DisplayName("Name"), DescriptionAttribute("Name of the presentation.")]
        public string ModelName
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        [Category("General"), DisplayName("Description"), DescriptionAttribute("Description of the presentation.")]
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        [Browsable(false)]
        public string Type
        {
            // Runtime class name, so a subclass reports its own name.
            get { return GetType().Name; }
        }

        [Category("General"), DisplayName("Type"), DescriptionAttribute("Type of the presentation."), Browsable(false)]
        public string DisplayName
        {
            // Read-only here; SetPage writes the field directly.
            get { return m_DisplayName; }
        }

        protected string m_Name = String.Empty;
        protected string m_Description = String.Empty;
        protected string m_DisplayName = String.Empty;
        protected string m_FileName = String.Empty;
        /// <summary>
        /// Folder of the model file. Element resources are copied into its Data subfolder.
        /// </summary>
        protected string m_ModelDir = String.Empty;

        public void Save(string FileName)
        {
            //Save the modelfilename; a page saved into another folder takes its elements' files
            //into that folder's Data
            string OldDirectory = ModelDirectory;
            // ModelFileName is set before the comparison because its setter updates
            // ModelDirectory, and that new folder is what CopyElement reads.
            ModelFileName = FileName;
            if (ModelDirectory != OldDirectory)
                CopyAllElementsResources();

            IFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // FileMode.Create overwrites an existing file. FileShare.None keeps other openers out
            // while writing, and the finally closes the stream even when serialization throws.
            Stream stream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.None);

            try
            {
                serializer.Serialize(stream, this);

                ModelFileName = FileName;
            }
            finally
            {
                stream.Close();
            }

        }

        /// <summary>
        /// Reads a model written by Save. CModelBinder maps the stored type names to types, and the
        /// serialization constructor rebuilds the page. ModelFileName is not in the stream, so it
        /// is set here from the path, which also sets ModelDirectory. A missing file raises
        /// FileNotFoundException with an empty message.
        /// </summary>
        public static CalriVio.Model.IInfoBaseModel Load(string FileName)
        {
            if (!File.Exists(FileName))
                throw new FileNotFoundException("" , FileName);

            CalriVio.Model.IInfoBaseModel page = null;

            IFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            serializer.Binder = new CalriVio.Model.CModelBinder();
            Stream stream = new FileStream(FileName, FileMode.Open, FileAccess.Read);

            try
            {
                page = (CalriVio.Model.IInfoBaseModel)serializer.Deserialize(stream);
                page.ModelFileName = FileName;
            }
            finally
            {
                stream.Close();
            }

            return page;
        }

        #endregion

        #region IInfoBaseModel Members

        /// <summary>
        /// Setting a non-empty path also sets ModelDirectory to its folder; for example,
        /// Shows\Lobby.page gives Shows. An empty string clears the name but leaves the directory
        /// unchanged.
        /// </summary>
        [Browsable(false)]
        public string ModelFileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;

                if (m_FileName != String.Empty)
                {
                    ModelDirectory = Path.GetDirectoryName(value);
                }
            }
        }

        [Browsable(false)]
        public string ModelDirectory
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
                return m_VirtualDirID; 
            }
            set 
            {
                m_VirtualDirID = value;
            }
        }

        /// <summary>
        /// Starts true, but neither constructor calls the Editing setter. Drag handlers and undo
        /// recording therefore keep their constructor setup until Editing is assigned.
        /// </summary>
        private bool m_Editing = true;

        /// <summary>
        /// Gives each element the page's current folder before calling its Init.
        /// </summary>
        public void Init()
        {
            foreach (IInfoElement Element in m_Elements)
            {
                if (Element != null)
                {
                    Element.ModelDirectory = ModelDirectory;
                    Element.Init();
                }
            }
        }

        /// <summary>
        /// Makes this page a copy of Page with recording off, so neither the clearing nor the
        /// additions enter the undo history. Because ClearAllElements runs with undo off, the
        /// current elements' resource files are deleted and their controls disposed. Each source
        /// element is cloned, so Page keeps its own instances. A failure shows a message box and
        /// stops partway, and the finally turns recording on in every case.
        /// </summary>
        public void SetPage(IInfoPage Page)
        {
            try
            {
               m_UndoRedo.RequireUndo = false;

               ClearAllElements();
               Description            = Page.Description;
               m_DisplayName          = Page.DisplayName;
               EndTime                = Page.EndTime;
               ModelDirectory         = Page.ModelDirectory;
               ModelFileName          = Page.ModelFileName;
               ModelName              = Page.ModelName;
               PageSize               = Page.PageSize;
               Scheduled              = Page.Scheduled;
               StartTime              = Page.StartTime;
               VirtualDirID           = Page.VirtualDirID;
               BackgroundColor1       = Page.BackgroundColor1;
               BackgroundColor2       = Page.BackgroundColor2;
               BackGradient           = Page.BackGradient;

               // PageSize only stores the size, so the control itself is resized here to match.
               this.Size              = this.PageSize;

               foreach (IInfoElement Element in Page.Elements)
               {
                   AddElement((IInfoElement)((ICloneable)Element).Clone());
               }
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
            finally
            {
               m_UndoRedo.RequireUndo = true;
            }
        }

        /// <summary>
        /// Copies the element's resource files into this page's Data folder, adds the element and
        /// announces it through OnElementAdded. Page_DragDrop adds elements through this method.
        /// </summary>
        public void InsertNewElement(IInfoElement Element)
        {
            CopyElement(Element);
            AddElement(Element);

            if (OnElementAdded != null)
               OnElementAdded(this, new ElementActionEventArgs(Element));
        }

        /// <summary>
        /// Detaches the element from the list, the page's handlers and the page's controls, but
        /// keeps the element object and its files. While recording is on, the undo manager stops
        /// tracking the element and an undo step that can restore it is pushed. An element not in
        /// the list is still unhooked and its control removed.
        /// </summary>
        public void RemoveElement(IInfoElement Element)
        {
            if (m_Elements.Contains(Element))
            {
                m_Elements.Remove(Element);
            }

            Element.ElementSelected   -= new ElementActionHandler(Element_ElementSelected);
            Element.ElementDeleted    -= new ElementActionHandler(Element_ElementDeleted);
            Element.ElementIsDirty    -= new ElementDirtyHandler(Element_ElementIsDirty);
            Element.ElementCopy       -= new ElementActionHandler(Element_ElementCopy);
            Element.ElementCut	      -= new ElementActionHandler(Element_ElementCut);
            Element.ElementMove	      -= new ElementMoveHandler(Element_ElementMove);

            if (Element.LayoutControl != null)
            {
                this.Controls.Remove(Element.LayoutControl);
            }

            if (m_UndoRedo.RequireUndo)
            {
                m_UndoRedo.RemoveObject(Element);
                ElementRemoveUndoRedo Item = new ElementRemoveUndoRedo(Element);
                m_UndoRedo.AddToUndo(Item);
            }

            Element = null;
        }

        public CalriVio.Model.IInfoElement SelectedElement
        {
            // Returns the first element in list order that reports itself selected, or null if
            // none does.
            get 
            {
                foreach (IInfoElement Element in m_Elements)
                {
                    if (Element.IsElementSelected())
                    {
                        return Element;
                    }
                }

                return null;
            }
            // Setting null deselects every element. Setting an element from another page does
            // nothing. Setting one on this page selects it without deselecting the others here.
            set
            {
                if (value == null)
                {
                    foreach (IInfoElement Element in m_Elements)
                    {
                        Element.DeselectElement();
                    }
                    return;
                }

                if (m_Elements.Contains(value))
                {
                    value.SelectElement();
                }
            }
        }

        public void ClearAllElements()
        {
            // The loop always takes index 0, because RemoveElement removes that element from the
            // list and shortens it each time.
            while (m_Elements.Count > 0)
            {
                // RemoveElement keeps the control and its files, since an undo or redo step may
                // bring the element back; cleared without undo, the element goes for good.
                IInfoElement Element = m_Elements[0];
                RemoveElement(Element);
                if (!m_UndoRedo.RequireUndo)
                {
                    Element.DeleteResourceFiles();
                    if (Element.LayoutControl != null)
                        Element.LayoutControl.Dispose();
                }
            }
        }

        /// <summary>
        /// Cut and Copy act only when an element is selected.
        /// </summary>
        public void Cut()
        {
            if (SelectedElement != null)
            {
                CutElement(SelectedElement);
            }
        }

        public void Copy()
        {
            if (SelectedElement != null)
            {
                CopyElementToCliboard(SelectedElement);
            }
        }

        /// <summary>
        /// Reads an element that Cut or Copy stored under the IInfoElement type name. With
        /// OnMousePosition, the element is placed at the mouse pointer converted to page
        /// coordinates. The name is made unique, resources are copied into this page's Data folder
        /// and the element is added; unlike InsertNewElement, no OnElementAdded is raised. Errors
        /// show a message box.
        /// </summary>
        public void Paste(bool OnMousePosition)
        {
            try
            {
                IDataObject data = Clipboard.GetDataObject();
                if (data != null && data.GetDataPresent(typeof(IInfoElement).Name))
                {
                    IInfoElement Element = (IInfoElement)data.GetData(typeof(IInfoElement).Name);
                    if (OnMousePosition)
                    {
                        Point Position = this.PointToClient(Control.MousePosition);
                        Element.ModelPosition = Position;
                    }

                    Element.ModelName = ConfirmElementname(Element.ModelName);
                    CopyElement(Element);

                    AddElement(Element);
                }
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        public void DeselectAll()
        {
            foreach (IInfoElement Element in m_Elements)
            {
                Element.DeselectElement();
            }
        }

        /// <summary>
        /// Turning editing off also turns undo recording off and unhooks the drag handlers. Turning
        /// it on hooks them and turns recording on. AllowDrop is set only by RegisterDragDrop.
        /// </summary>
        public bool Editing
        {
            get
            {
                return m_Editing;
            }
            set
            {
                m_Editing = value;
                m_UndoRedo.RequireUndo = m_Editing;

                if (!m_Editing)
                {
                    this.DragEnter   -= new System.Windows.Forms.DragEventHandler(this.Page_DragEnter);
                    this.DragDrop    -= new System.Windows.Forms.DragEventHandler(this.Page_DragDrop);
                }
                else
                {
                    this.DragEnter   += new System.Windows.Forms.DragEventHandler(this.Page_DragEnter);
                    this.DragDrop    += new System.Windows.Forms.DragEventHandler(this.Page_DragDrop);
                }
            }
        }

        /// <summary>
        /// Undo and Redo act only when the manager has a step to replay. Afterwards OnElementDirty
        /// is raised with a null element, marking the page as changed.
        /// </summary>
        public void Undo()
        {
            if (m_UndoRedo.AllowUndo)
            {
               m_UndoRedo.Undo();
               if (OnElementDirty != null)
                   OnElementDirty(this, new ElementActionEventArgs(null));
            }
        }

        public void Redo()
        {
            if (m_UndoRedo.AllowRedo)
            {
               m_UndoRedo.Redo();
               if (OnElementDirty != null)
                   OnElementDirty(this, new ElementActionEventArgs(null));
            }
        }

        /// <summary>
        /// Opens the full-screen form and starts the elements. The editor's zoom is kept in the
        /// form's Tag for the FormClosed handler to restore. Does nothing while already presenting.
        /// </summary>
        public void Preview()
        {
            if (m_InPresentation)
                return;

            double CurrentZoom = Zoom;

            // Setting 100 here pushes full scale to every element and resizes their client areas
            // before the page plays.
            Zoom = 100.0f;
            m_frmFullScreen = new frmFullScreen(this);
            m_frmFullScreen.Tag = CurrentZoom;
            m_frmFullScreen.Show();
            m_frmFullScreen.FormClosed += new FormClosedEventHandler(m_frmFullScreen_FormClosed);

            Start();
        }

        /// <summary>
        /// Accepts drops and hooks the drag handlers.
        /// </summary>
        public void RegisterDragDrop()
        {
            this.AllowDrop = true;
            this.DragEnter   += new System.Windows.Forms.DragEventHandler(this.Page_DragEnter);
            this.DragDrop    += new System.Windows.Forms.DragEventHandler(this.Page_DragDrop);
        }

        public void RegisterAutoScroll()
        {
            // Lets the control show scroll bars; both constructors turn them off.
            this.AutoScroll = true;
        }

        /// <summary>
        /// Copies every element's files into the current ModelDirectory's Data folder. Save calls
        /// this when the folder has changed.
        /// </summary>
        public void CopyAllElementsResources()
        {
            foreach (IInfoElement Element in m_Elements)
            {
                CopyElement(Element);
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Shows the exception message in a modal box, with a localized caption looked up by key.
        /// </summary>
        private void ShowError(Exception Ex)
        {
            string Error   = cydeNex.Language.GetString("STR_CALRIVIO_ERROR");

            System.Windows.Forms.MessageBox.Show(Ex.Message
								                , Error
								                , MessageBoxButtons.OK
								                , MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Creates the Data subfolder of ModelDirectory when it is missing and has the element copy
        /// its files there. The element is then pointed at the page's folder and its own file name
        /// is cleared. Errors are shown rather than thrown, so callers carry on with the element as
        /// it is.
        /// </summary>
        private void CopyElement(IInfoElement Element)
        {
            try
            {
               string DestinationPath = Path.Combine(ModelDirectory, "Data");
               if (!Directory.Exists(DestinationPath))
               {
                  Directory.CreateDirectory(DestinationPath);
               }
               Element.CopyResourceFiles(DestinationPath);

               Element.ModelFileName  = String.Empty;
               Element.ModelDirectory = ModelDirectory;
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        /// <summary>
        /// Appends the element, so it comes last in list order. It gets the unzoomed page rectangle
        /// and the current zoom, its layout control is added, the page's handlers are hooked and
        /// the element is registered with the undo manager. An undo step is pushed only while
        /// recording is on. A failure is written to the Windows event log rather than shown, and
        /// any steps already done stay in place.
        /// </summary>
        private void AddElement(IInfoElement Element)
        {           
            try
            {
                m_Elements.Add(Element);
                Element.ClientArea = new System.Drawing.Rectangle(0, 0, m_Size.Width, m_Size.Height);
                Element.Zoom = Zoom;

                if (Element.LayoutControl != null)
                {
                    this.Controls.Add(Element.LayoutControl);
                }
               
                Element.ElementSelected   += new ElementActionHandler(Element_ElementSelected);
                Element.ElementDeleted    += new ElementActionHandler(Element_ElementDeleted);
                Element.ElementIsDirty    += new ElementDirtyHandler(Element_ElementIsDirty);
                Element.ElementCopy       += new ElementActionHandler(Element_ElementCopy);
                Element.ElementCut	      += new ElementActionHandler(Element_ElementCut);
                Element.ElementMove	      += new ElementMoveHandler(Element_ElementMove);

                m_UndoRedo.AddObject(Element);
                if (m_UndoRedo.RequireUndo)
                {
                   ElementAddUndoRedo Item = new ElementAddUndoRedo(Element);
                   m_UndoRedo.AddToUndo(Item);
                }
            }
            catch (System.Exception Ex)
            {
                EventLog.WriteEntry("CalriVio Server" , String.Format("Failed to add element to page. Reported error is: {0}" , Ex.Message) ,EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Counts up to the element by reference. An empty list gives -1. Element_ElementMove
        /// checks Contains first, so the element is always found there.
        /// </summary>
        private int GetElementIndex(IInfoElement Element)
        {
            int Index = -1;

            foreach (IInfoElement Item in m_Elements)
            {
                Index++;
                if (Item == Element)
                    break;
            }
           
            return Index;
        }

        private bool CheckIfElementExists(string Name)
        {
            foreach (IInfoElement Element in m_Elements)
            {
                if (Element.ModelName == Name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns Name unchanged if no element uses it. Otherwise it appends _1, _2 and so on and
        /// takes the first unused name: with Text and Text_1 on the page, Text becomes Text_2. The
        /// comparison is exact, case included.
        /// </summary>
        private string ConfirmElementname(string Name)
        {
            if (!CheckIfElementExists(Name))
                return Name;

            int Counter = 1;
            string NewName = String.Empty;
            do
            {
                NewName = Name + "_" + Counter.ToString();
                Counter++;
            }
            while (CheckIfElementExists(NewName));

            return NewName;
        }

        /// <summary>
        /// Takes the element off the page without an undo step, unhooks it, removes its control and
        /// puts the element itself on the clipboard for Paste. Its resource files are not deleted,
        /// and OnElementDirty is raised.
        /// </summary>
        private void CutElement(IInfoElement Element)
        {
            if (m_Elements.Contains(Element))
            {
                m_Elements.Remove(Element);

                Element.ElementSelected   -= new ElementActionHandler(Element_ElementSelected);
                Element.ElementDeleted    -= new ElementActionHandler(Element_ElementDeleted);
                Element.ElementIsDirty    -= new ElementDirtyHandler(Element_ElementIsDirty);
                Element.ElementCopy       -= new ElementActionHandler(Element_ElementCopy);
                Element.ElementCut	      -= new ElementActionHandler(Element_ElementCut);
                Element.ElementMove	      -= new ElementMoveHandler(Element_ElementMove);

                if (Element.LayoutControl != null)
                    this.Controls.Remove(Element.LayoutControl);

                Clipboard.SetData(typeof(IInfoElement).Name, Element);

                if (OnElementDirty != null)
                    OnElementDirty(this, new ElementActionEventArgs(Element));
            }
        }

        /// <summary>
        /// Stores a clone, so the clipboard holds a separate object from the one still on the page.
        /// </summary>
        private void CopyElementToCliboard(IInfoElement Element)
        {
            if (m_Elements.Contains(Element))
            {
                IInfoElement NewElement = null;
                if (Element is ICloneable)
                   NewElement = (IInfoElement)((ICloneable)Element).Clone();

                Clipboard.SetData(typeof(IInfoElement).Name, NewElement);
            }
        }

        /// <summary>
        /// Gives every element the zoomed page rectangle. For example, 1024 by 768 at 150% gives 0,
        /// 0, 1536, 1152.
        /// </summary>
        private void OnClientAreaChanged()
        {
            Rectangle ClientArealocal = new Rectangle(0, 0, (int)(PageSize.Width * Zoom / 100.0f), (int)(PageSize.Height * Zoom / 100.0f));

            foreach (IInfoElement Element in m_Elements)
            {
                if (Element != null)
                {
                    Element.ClientArea = ClientArealocal;
                }
            }
        }

        /// <summary>
        /// Recording is off while the elements take the new zoom, so rescaling leaves no undo
        /// steps. At the end recording is set on, whatever it was before.
        /// </summary>
        private void OnZoomChanged()
        {
            m_UndoRedo.RequireUndo = false;

            foreach (IInfoElement Element in m_Elements)
            {
                if (Element != null)
                {
                    Element.Zoom = Zoom;
                }
            }
            // OnPageSizeChanged is raised here because the drawn size follows the zoom.
            if (OnPageSizeChanged != null)
               OnPageSizeChanged(this, new EventArgs());

            OnClientAreaChanged();
            m_UndoRedo.RequireUndo = true;
        }

        /// <summary>
        /// Brush used by OnPaint. This class owns it and SetBackBrush replaces it.
        /// </summary>
        Brush m_BackBrush = null;

        /// <summary>
        /// Maps the page's gradient setting to its GDI+ mode. None and any other value fall back to
        /// Horizontal, though SetBackBrush calls this only when the setting is not None.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientMode GetGradientMode(GradientModeEnum GradientMode)
        {
            switch (GradientMode)
            {
                case GradientModeEnum.Horizontal:
                    return System.Drawing.Drawing2D.LinearGradientMode.Horizontal;

                case GradientModeEnum.Vertical:
                    return System.Drawing.Drawing2D.LinearGradientMode.Vertical;

                case GradientModeEnum.BackwardDiagonal:
                    return System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;

                case GradientModeEnum.ForwardDiagonal:
                    return System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;

                default:
                    return System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // A gradient is laid over the page's bounds, so it follows them.
            base.OnSizeChanged(e);
            // A gradient is laid over the page's bounds, so it follows them.
            SetBackBrush();
        }

        /// <summary>
        /// Disposes the old brush before creating the new one, so each rebuild releases its GDI+
        /// resource. With no gradient the fill is BackgroundColor1 alone. Otherwise the gradient
        /// runs from color 1 to color 2 across the current client rectangle, not across the zoomed
        /// page rectangle.
        /// </summary>
        private void SetBackBrush()
        {
            if (m_BackBrush != null)
            {
                m_BackBrush.Dispose();
                m_BackBrush = null;
            }

            if (BackGradient == GradientModeEnum.None)
            {
                m_BackBrush = new SolidBrush(BackgroundColor1);
            }
            else
            {
                m_BackBrush = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, BackgroundColor1, BackgroundColor2, GetGradientMode(BackGradient));
            }

            this.Invalidate();
        }
        #endregion


        #region Events
        /// <summary>
        /// Accepts a tree node whose Tag is an element descriptor, and the library service builds
        /// the element from the descriptor's file name. DragEventArgs gives screen coordinates, so
        /// they are converted to page coordinates for the element's position. The element is
        /// parented to the page before InsertNewElement copies its files and adds it. A wrong cast
        /// or a service error shows a message box.
        /// </summary>
        private void Page_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                CustomTreeNode Node = (CustomTreeNode)e.Data.GetData(typeof(CustomTreeNode));

                if ((Node != null) && (Node.Tag != null))
                {
                    CInfoElementDescriptor Descriptor = (CInfoElementDescriptor)Node.Tag;

                    ILibraryService Library = (ILibraryService)ixraNorServices.Services.GetService(typeof(ILibraryService));
                    IInfoElement Element = (IInfoElement)Library.GetElement(Descriptor.FileName);
                    if (Element != null)
                    {
                        Element.ModelPosition = this.PointToClient(new Point(e.X, e.Y));
                        (Element as Control).Parent = this;

                        InsertNewElement(Element);
                    }
                }
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        /// <summary>
        /// Offers a copy effect only for tree nodes. Other data leaves the effect at its default,
        /// so the drop is refused.
        /// </summary>
        private void Page_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(CustomTreeNode)))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// A right click shows the page's context menu, taken from its menu path, at the click
        /// point. A left click on the page deselects all elements, raises OnPageSelected and takes
        /// focus.
        /// </summary>
        private void ucPage_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                IMenuService MenuService = (IMenuService)ixraNorServices.Services.GetService(typeof(IMenuService));
                MenuService.ShowContextMenu("CalriVio\\Page\\ContextMenu\\", this, (sender as Control), e.Location);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                DeselectAll();

                if (OnPageSelected != null)
                   OnPageSelected(this, new EventArgs());

                this.Focus();
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Draws only the page rectangle scaled by Zoom. Outside a presentation a slate gray
        /// outline is drawn first, then the background fill over the same rectangle. Elements draw
        /// themselves as child controls.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            if (!m_InPresentation)
            {
               e.Graphics.DrawRectangle(System.Drawing.Pens.SlateGray, 0.0f, 0.0f, (float)(PageSize.Width * Zoom / 100.0f), (float)(PageSize.Height * Zoom / 100.0f));
            }

            e.Graphics.FillRectangle(m_BackBrush, 0.0f, 0.0f, (float)(PageSize.Width * Zoom / 100.0f), (float)(PageSize.Height * Zoom / 100.0f));
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Handles an element's own delete request: it removes the element, with an undo step when
        /// recording, and forwards the event. If sender is not an element, the event is still
        /// forwarded, with a null element.
        /// </summary>
        private void Element_ElementDeleted(object sender, EventArgs args)
        {
            try
            {
                if (sender is IInfoElement)
                {
                    RemoveElement(sender as IInfoElement);
                }
                if (OnElementDeleted != null)
                    OnElementDeleted(this, new ElementActionEventArgs(sender as IInfoElement));
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        /// <summary>
        /// Keeps a single selection by deselecting every other element. OnElementSelected is raised
        /// inside the loop, once for each element in the list.
        /// </summary>
        private void Element_ElementSelected(object sender, EventArgs args)
        {
            try
            {
                foreach (IInfoElement Element in m_Elements)
                {
                    if (Element != sender)
                    {
                        Element.DeselectElement();
                    }

                    if (OnElementSelected != null)
                        OnElementSelected(this, new ElementActionEventArgs(sender as IInfoElement));
                }
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        /// <summary>
        /// Reorders m_Elements, where index 0 is the front. BringToFront moves the element to index
        /// 0 and raises its control, and SendToBack moves it to the end and lowers its control.
        /// ForwardOne and BackOne shift it one place toward or away from the front and change only
        /// the list order, not the controls' z-order. For example, BackOne on A in A,B,C gives
        /// B,A,C, and an element already at the end stays put for BackOne and SendToBack.
        /// </summary>
        private void Element_ElementMove(object sender, ElementMoveEventArgs args)
        {
            try
            {
                if (!(m_Elements.Contains(sender as IInfoElement)))
                    return;
 
                switch (args.MoveType)
                { 
                    case ElementMoveTypeEnum.BackOne:
                    {
                        int Index = GetElementIndex(sender as IInfoElement);

                        if ((Index != -1) && ((Index + 1) < m_Elements.Count))
                        {
                           m_Elements.Remove(sender as IInfoElement);
                           m_Elements.Insert(sender as IInfoElement , Index + 1);
                        }
                    } break;

                    case ElementMoveTypeEnum.BringToFront:
                    {
                        int Index = GetElementIndex(sender as IInfoElement);
                        if (Index != -1)
                        {
                            m_Elements.Remove(sender as IInfoElement);
                            m_Elements.Insert(sender as IInfoElement , 0);
                              (sender as Control).BringToFront();
                        }
                    } break;

                    case ElementMoveTypeEnum.ForwardOne:
                    {
                        int Index = GetElementIndex(sender as IInfoElement);

                        if ((Index != -1) && ((Index - 1) >= 0))
                        {
                           m_Elements.Remove(sender as IInfoElement);
                           m_Elements.Insert(sender as IInfoElement , Index - 1);
                        }
                    } break;

                    case ElementMoveTypeEnum.SendToBack:
                    {
                        int Index = GetElementIndex(sender as IInfoElement);

                        if ((Index != -1) && ((Index + 1) < m_Elements.Count))
                        {
                            m_Elements.Remove(sender as IInfoElement);
                            m_Elements.Insert(sender as IInfoElement , m_Elements.Count);
                              (sender as Control).SendToBack();
                        }
                    } break;
                }

                // Any move request marks the page dirty, even one that changed nothing.
                if (OnElementDirty != null)
                    OnElementDirty(this, new ElementActionEventArgs(sender as IInfoElement));
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        private void Element_ElementCut(object sender, EventArgs args)
        {
            try
            {
                CutElement(sender as IInfoElement);
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        private void Element_ElementCopy(object sender, EventArgs args)
        {
            try
            {
                CopyElementToCliboard(sender as IInfoElement);
            }
            catch (Exception Ex)
            {
                ShowError(Ex);
            }
        }

        /// <summary>
        /// Forwards an element's dirty notice with the element as payload; the dirty arguments are
        /// not passed on.
        /// </summary>
        private void Element_ElementIsDirty(object sender, ElementDirtyEventArgs args)
        {
            if (OnElementDirty != null)
                OnElementDirty(this, new ElementActionEventArgs(sender as IInfoElement));
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes each IInfoPage property and each IInfoBaseModel property except ModelFileName
        /// under its property name. Each value is read through this runtime type's property of the
        /// same name. The serialization constructor reads the same names back, so renaming a
        /// property makes older files lose that value silently.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            System.Reflection.PropertyInfo[] Pi = typeof(IInfoPage).GetProperties();
            Type t = this.GetType();
            
            foreach (System.Reflection.PropertyInfo p in Pi)
            {
                object value = t.GetProperty(p.Name).GetValue(this, null);
                info.AddValue(p.Name, value);
            }

            Pi = typeof(IInfoBaseModel).GetProperties();

            foreach (System.Reflection.PropertyInfo p in Pi)
            {
                if (p.Name == "ModelFileName")
                    continue;
                object value = t.GetProperty(p.Name).GetValue(this, null);
                info.AddValue(p.Name, value);
            }
        }
        #endregion

        #region IUndoRedoManager Members

        public PortalBuilder.Base.Undo.UndoRedoManager Manager
        {
            get
            {
                return m_UndoRedo;
            }
        }

        #endregion

        #region INotifyPropertyChange Members

        public event PropertyChangedHandler PropertyChanged;
        public event PropertyChangingHandler PropertyChanging; 

        /// <summary>
        /// Raises PropertyChanging and returns true regardless of the handlers, so callers never
        /// get a veto from it.
        /// </summary>
        public bool FirePropertyChanging(string property , object oldValue , object newValue)
        {
           if (PropertyChanging != null)
               PropertyChanging(this , new PortalBuilder.Base.Inercept.PropertyChangingEventArgs(property , oldValue , newValue));
           return true;
        }
        
        /// <summary>
        /// The setters call this with the old value before storing the new one, so a handler that
        /// reads the property still sees the old value.
        /// </summary>
        public void FirePropertyChanged(string property , object oldValue , object newValue)
        {
           if (PropertyChanged != null)
              PropertyChanged(this , new PortalBuilder.Base.Inercept.PropertyChangedEventArgs(property , oldValue , newValue));
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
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
            // ucPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.DoubleBuffered = true;
            this.Name = "ucPage";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ucPage_MouseClick);
            this.ResumeLayout(false);
        }
        #endregion    
        
   }
}
