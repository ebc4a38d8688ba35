/*
 * Holds the stored state of one layout element: position, size, background and border colours with
 * gradient modes, a background image path and show flag, rounded-corner settings, a client area,
 * zoom and a dirty flag. It extends CInfoBaseModel, so the inherited binary Save writes all of
 * these fields together with the base name, description and path fields, and Load hands them back
 * as an IInfoBaseModel for the caller to cast. Nearly every property is a plain get/set over a
 * protected field, so derived element types can change state either way, and no setter validates
 * its value or raises an event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace CalriVio.Model
{
    [Serializable]
    public class CInfoElement : 
        CInfoBaseModel,
        IInfoElement, PortalBuilder.Base.Inercept.INotifyPropertyChange
    {
        /// <summary>
        /// Point, Size, Color and Rectangle are structs, so the getters below return copies. Change
        /// a position or size by assigning a whole new value, not by setting X or Width on the
        /// returned value.
        /// </summary>
        protected Point m_Position = new Point(0, 0);
        
        protected Size m_Size = new Size(80, 40);

        protected Color m_BackColor1 = Color.White;
        protected Color m_BackColor2 = Color.White;
        /// <summary>
        /// Both gradient fields are left uninitialised and start at the enum's zero value.
        /// </summary>
        protected GradientModeEnum m_BackGradient;
        protected string m_BackImagePath = string.Empty;
        protected bool m_ShowImage = false;

        /// <summary>
        /// Border width starts at 0 with blue colours, so a new element has border colours set but
        /// a zero-width border.
        /// </summary>
        protected int m_BorderWidth = 0;
        protected Color m_BorderColor1 = Color.Blue;
        protected Color m_BorderColor2 = Color.Blue;
        protected GradientModeEnum m_BorderGradient;

        protected bool m_RoundedCorners = false;
        protected int  m_Curvature = 10;
        /// <summary>
        /// Public and also wrapped by IsDirty, so both routes read and write the same flag. It
        /// starts false for a new element and is saved with the element.
        /// </summary>
        public bool     m_IsDirty = false;

        /// <summary>
        /// Default client area is 1024 by 768 at the origin, independent of the 80 by 40 element
        /// size above.
        /// </summary>
        protected Rectangle m_ClientArea = new Rectangle(0, 0, 1024, 768);

        /// <summary>
        /// Public like m_IsDirty and shared with the Zoom property; starts at 100.
        /// </summary>
        public double m_Zoom = 100;

        public CInfoElement()
        {
        }

        public Point ModelPosition
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public Size ModelSize
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public Color BackgroundColor1
        {
            get { return m_BackColor1; }
            set { m_BackColor1 = value; }
        }

        public Color BackgroundColor2
        {
            get { return m_BackColor2; }
            set { m_BackColor2 = value; }
        }

        public GradientModeEnum BackGradient
        {
            get { return m_BackGradient; }
            set { m_BackGradient = value; }
        }

        public string BackgroundImagePath
        {
            get { return m_BackImagePath; }
            set { m_BackImagePath = value; }
        }

        public bool ShowImage
        {
            get { return m_ShowImage; }
            set { m_ShowImage = value; }
        }

        public int BorderWidth
        {
            get { return m_BorderWidth; }
            set { m_BorderWidth = value; }
        }

        public Color BorderColor1
        {
            get { return m_BorderColor1; }
            set { m_BorderColor1 = value; }
        }

        public Color BorderColor2
        {
            get { return m_BorderColor2; }
            set { m_BorderColor2 = value; }
        }

        public GradientModeEnum BorderGradient
        {
            get { return m_BorderGradient; }
            set { m_BorderGradient = value; }
        }

        /// <summary>
        /// LayoutControl
        /// </summary>
        [XmlIgnore]
        public Control LayoutControl
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// XmlIgnore makes XmlSerializer skip this property and LayoutControl above, so writing an
        /// element as XML does not read them. Binary Save is unaffected because it stores fields,
        /// not properties.
        /// </summary>
        [XmlIgnore]
        public Icon LayoutIcon
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// ClientArea
        /// </summary>
        public Rectangle ClientArea
        {
            get { return m_ClientArea; }
            set { m_ClientArea = value; }
        }

        public virtual void Start()
        {
        }


        public virtual void Stop()
        {
        }

        /// <summary>
        /// ShowConfig
        /// </summary>
        public bool ShowConfig()
        {
            return true;
        }

        /// <summary>
        /// Stored independently of Curvature: setting RoundedCorners to false leaves the curvature
        /// value, default 10, unchanged.
        /// </summary>
        public bool RoundedCorners
        {
            get { return m_RoundedCorners; }
            set { m_RoundedCorners = value; }
        }

        public int Curvature
        {
            get { return m_Curvature; }
            set { m_Curvature = value; }
        }

        /// <summary>
        /// ElementSelected
        /// </summary>
        public event ElementActionHandler ElementSelected;
        public event ElementActionHandler ElementDeleted;

        /// <summary>
        /// GetResourceFile
        /// </summary>
        public List<string> GetResourceFiles()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// CopyResourceFiles
        /// </summary>
        /// <param name="DestDir"></param>
        public void CopyResourceFiles(string DestDir)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Delets the resource files
        /// </summary>
        public void DeleteResourceFiles()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// SelectElement
        /// </summary>
        public void SelectElement()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// DeselectElement
        /// </summary>
        public void DeselectElement()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// IsElementSelected
        /// </summary>
        public bool IsElementSelected()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// ElementDirty
        /// </summary>
        public event ElementDirtyHandler ElementIsDirty;

        /// <summary>
        /// IsDirty
        /// </summary>
        public bool IsDirty
        {
            get { return m_IsDirty; }
            set { m_IsDirty = value; }
        }

        public event ElementActionHandler ElementCut;

        public event ElementActionHandler ElementCopy;

        /// <summary>
        /// ElementMove
        /// </summary>
        public event ElementMoveHandler ElementMove;

        public double Zoom
        {
            get { return m_Zoom; }
            set { m_Zoom = value; }
        }

        public event PortalBuilder.Base.Inercept.PropertyChangedHandler PropertyChanged;

        public event PortalBuilder.Base.Inercept.PropertyChangingHandler PropertyChanging;



        public bool FirePropertyChanging(string property, object oldValue, object newValue)
        {
            return false;
        }

        public void FirePropertyChanged(string property, object oldValue, object newValue)
        {
            
        }
    }
}
