/*
 * Provides a display element that shows either a digital text clock, painted by the element
 * itself, or a docked analog clock control. In digital mode a one-second timer invalidates the
 * element, and OnPaint draws the current date and/or time centred in the client area. In analog
 * mode the timer is stopped, and a child analog clock fills the element and forwards its mouse,
 * key and focus events back to the element. Settings travel through the IInfoClock properties,
 * which are read by reflection in the serialization constructor, GetObjectData and Clone. The
 * background image path is redirected to the analog clock face while one exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using CalriVio.Services;

namespace CalriVio.Elements
{
    [TypeDescriptionProvider(typeof(ClockElementTypeDescriptorProvider))]
    [Serializable()]
    public class ucClock : ucElementBase, IInfoClock
    {
        private IContainer components = null;

        /// <summary>
        /// Font used for the digital text; Dispose releases it, which is why Clone gives each copy
        /// its own Font instance.
        /// </summary>
        protected Font m_ElementFont = new Font("Arial", 10);
        protected Color m_ForeColor = Color.Black;
        protected bool m_ShowDate = true;
        protected bool m_ShowTime = true;
        /// <summary>
        /// Brush for the digital text, rebuilt whenever ElementForeColor changes so that it always
        /// matches m_ForeColor.
        /// </summary>
        protected Brush m_TextBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Fires every 1000 ms in digital mode only; each tick just invalidates the element so that
        /// OnPaint redraws the text.
        /// </summary>
        protected System.Timers.Timer timer = new System.Timers.Timer();
        protected ClockTypeEnum m_ClockType;
        /// <summary>
        /// Child control shown in analog mode, or null while the element is digital.
        /// </summary>
        protected CalriVio.AnalogClock.AnalogClock m_Clock;
        /// <summary>
        /// Set to centred alignment in both constructors; OnPaint builds its own local
        /// StringFormat, which hides this field.
        /// </summary>
        protected StringFormat sf = new StringFormat(); 
        
        public ucClock() 
        {
            InitializeComponent();
            m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_CLOCK");
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            timer.Interval = 1000;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);
        }

        /// <summary>
        /// Deserialization constructor: performs the same setup as the default constructor and then
        /// restores each IInfoClock property written by GetObjectData.
        /// </summary>
        public ucClock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            InitializeComponent();

            m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_CLOCK");
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            timer.Interval = 1000;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);


            // A name missing from the stream makes GetValue throw SerializationException, which is
            // caught, so that property keeps its default value. Null values and read-only
            // properties are skipped.
            System.Reflection.PropertyInfo[] PropInf = typeof(IInfoClock).GetProperties();
            object propValue;

            foreach (System.Reflection.PropertyInfo Prop in PropInf)
            {
                try
                {
                    propValue = info.GetValue(Prop.Name, Prop.PropertyType);
                    if (propValue != null && Prop.CanWrite)
                        Prop.SetValue(this, propValue, null);
                }
                catch (SerializationException)
                {

                }

            }


        }

        /// <summary>
        /// Finalizer: stops and disposes the timer and the analog clock if they are still
        /// referenced, then releases the string format and the brush.
        /// </summary>
        ~ucClock()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
            if (m_Clock != null)
            {
                m_Clock.Stop();
                m_Clock.Dispose();
                m_Clock = null;
            }
            if (sf != null)
                sf.Dispose();
            if (m_TextBrush != null)
                m_TextBrush.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Releases the timer, the analog clock together with its face image, the format, the
            // brush and the font, before the base class cleans up.
            if (disposing)
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }
                if (m_Clock != null)
                {
                    m_Clock.Stop();
                    if (m_Clock.FaceImage != null)
                        m_Clock.FaceImage.Dispose();
                    m_Clock.Dispose();
                    m_Clock = null;
                }
                if (sf != null)
                    sf.Dispose();
                if (m_TextBrush != null)
                    m_TextBrush.Dispose();
                if (m_ElementFont != null)
                    m_ElementFont.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.IsDirty = true;
            this.Name = "ucClock";
            this.ResumeLayout(false);
        }

        [DisplayName("Font")]
        [Category("Appearance")]
        [Description("Font of the element.")]
        public Font ElementFont
        {
            get { return m_ElementFont; }
            set {
                FirePropertyChanged("ElementFont", m_ElementFont, value);
                m_ElementFont = value;
            }
        }

        [DisplayName("Fore Color")]
        [Category("Appearance")]
        [Description("Color of the text of the element.")]
        public Color ElementForeColor
        {
            get { return m_ForeColor; }
            set
            {
                FirePropertyChanged("ElementForeColor",  m_ForeColor, value);
                m_ForeColor = value;
                // The old brush is disposed before it is replaced, so only one brush per element
                // is alive.
                this.m_TextBrush.Dispose();
                this.m_TextBrush = new SolidBrush(m_ForeColor);
            }
        }

        [DisplayName("Show Date")]
        [Category("Behavior")]
        [Description("Determines if the date is shown.")]
        public bool ShowDate
        {
            get { return m_ShowDate; }
            set
            {
                FirePropertyChanged("ShowDate", m_ShowDate, value);
                m_ShowDate = value;
            }
        }

        [DisplayName("Show Time")]
        [Category("Behavior")]
        [Description("Determines if the time is shown.")]
        public bool ShowTime
        {
            get { return m_ShowTime; }
            set
            {
                FirePropertyChanged("ShowTime", m_ShowTime, value);
                m_ShowTime = value;
            }
        }

      

        [DisplayName("Clock Type")]
        [Category("Appearance")]
        [Description("Determines the clock type.")]
        public ClockTypeEnum ClockType
        {
            get { return m_ClockType; }
            // Switching to Analog stops the digital timer and creates an analog clock only if none
            // exists yet. Switching to Digital starts the timer, then removes and disposes any
            // analog clock. The background path is then re-applied so that the image is routed
            // either to the clock face or to the base background.
            set
            {
                m_ClockType = value;
                if (m_ClockType == ClockTypeEnum.Analog)
                {
                    this.timer.Stop();
                    if(m_Clock == null)
                    {
                        m_Clock = new CalriVio.AnalogClock.AnalogClock();
                        SetAnalogClock();
                      
                    }
                }
                else
                {
                    this.timer.Start();
                    if (m_Clock != null)
                    {
                        if (this.Controls.Contains(m_Clock))
                            this.Controls.Remove(m_Clock);
                        m_Clock.Dispose();
                    }
                    m_Clock = null;
                }
                if (m_BackImagePath != string.Empty)
                    BackgroundImagePath = m_BackImagePath;
            }
        }

        [DisplayName("Analog Clock")]
        [Category("Appearance")]
        [Description("The analog clock type settings.")]
        public CalriVio.AnalogClock.AnalogClock Clock
        {
            get { return m_Clock; }
            // ReleaseAnalogClock first unhooks, removes and disposes the current clock. A non-null
            // value is then docked, wired and given the stored background image as its face.
            set
            {
                ReleaseAnalogClock();
                this.m_Clock = value;
                if (m_Clock != null)
                {
                    SetAnalogClock();
                    if (m_BackImagePath != string.Empty)
                        BackgroundImagePath = m_BackImagePath;
                }
            }
        }

        protected override void  OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                // Only digital mode is drawn here; in analog mode the docked child control paints
                // itself.
                if (this.ClockType == ClockTypeEnum.Digital)
                {
                    DateTime  now = DateTime.Now;
                    string tm = string.Empty;
                    // Example: with both flags true the text is the long date, then ", ", then the
                    // long time. With only ShowTime true it is just the time. With both false an
                    // empty string is drawn.
                    if (this.ShowDate)
                    {
                        tm += now.ToLongDateString();
                        if (this.ShowTime)
                            tm += ", ";
                    }
                    if (this.ShowTime)
                        tm += now.ToLongTimeString();
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    // Any exception thrown while building or drawing the text is swallowed, so a
                    // failed paint leaves the area blank instead of ending the paint cycle.
                    e.Graphics.DrawString(tm, this.ElementFont, this.m_TextBrush, this.ClientRectangle, sf);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Starts whichever clock mechanism matches the current type: the repaint timer for
        /// digital, or the child clock for analog.
        /// </summary>
        public override void Start()
        {
            base.Start();
            if (this.ClockType == ClockTypeEnum.Digital)
                this.timer.Start();
            else if (m_Clock != null)
                m_Clock.Start();
        }

        /// <summary>
        /// Stops both mechanisms regardless of type, so a type change made while running cannot
        /// leave either one running.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            this.timer.Stop();
            if (m_Clock != null)
                m_Clock.Stop();
        }

        /// <summary>
        /// Copies every writable, non-null IInfoClock property onto a fresh element, skipping Clock
        /// so that the two elements never share one child control. Errors on single properties are
        /// ignored.
        /// </summary>
        public override object Clone()
        {
            ucClock clone = new ucClock();
            this.CloneBase(clone);
            System.Reflection.PropertyInfo[] PropInf = typeof(IInfoClock).GetProperties();
            object propValue;

            foreach (System.Reflection.PropertyInfo Prop in PropInf)
            {
                try
                {
                    propValue = Prop.GetValue(this, null);
                    if (propValue != null && Prop.CanWrite && Prop.Name != "Clock")
                        Prop.SetValue(clone, propValue, null);
                }
                catch (Exception)
                {

                }

            }
            //clone any refernce types: the clock and the font are disposed with their owner
            if (m_Clock != null)
                clone.Clock = (CalriVio.AnalogClock.AnalogClock)(m_Clock.Clone());
            clone.ElementFont = (Font)m_ElementFont.Clone();

            return clone;
        }

        /// <summary>
        /// Writes every IInfoClock property under its own name. Values are read through the runtime
        /// type's property of that name, so a derived class's version of a property is the one
        /// saved.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            System.Reflection.PropertyInfo[] PropInf = typeof(IInfoClock).GetProperties();

            Type t = this.GetType();

            object propValue;
            foreach (System.Reflection.PropertyInfo Prop in PropInf)
            {
                propValue = t.GetProperty(Prop.Name).GetValue(this, null);
                info.AddValue(Prop.Name, propValue);
            }
        }
      

        /// <summary>
        /// Invalidate triggers OnPaint, which reads DateTime.Now again, so the displayed seconds
        /// advance once per tick.
        /// </summary>
        void timer_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            Invalidate();
        }

        #region AnalogClock
        
        /// <summary>
        /// Detaches the current analog clock from the element: removes it from the controls,
        /// unhooks its mouse events and its KeyUp forwarding, disposes it and clears the field.
        /// </summary>
        void ReleaseAnalogClock()
        {
            if (this.m_Clock != null)
            {
                if (this.Controls.Contains(this.m_Clock))
                    this.Controls.Remove(this.m_Clock);
                this.m_Clock.MouseEnter -= new EventHandler(Clock_MouseEnter);
                this.m_Clock.MouseLeave -= new EventHandler(Clock_MouseLeave);
                this.m_Clock.MouseDown -= new MouseEventHandler(Clock_MouseDown);
                this.m_Clock.MouseMove -= new MouseEventHandler(Clock_MouseMove);
                this.m_Clock.MouseUp -= new MouseEventHandler(Clock_MouseUp);
                this.m_Clock.MouseClick -= new MouseEventHandler(Clock_MouseClick);
                this.m_Clock.DoubleClick -= new EventHandler(Clock_DoubleClick);
                this.m_Clock.KeyUp -= new KeyEventHandler(Clock_KeyUp);
                m_Clock.Dispose();
                m_Clock = null;
            }
        }

        /// <summary>
        /// Adds the clock as a child that fills the element, sets its time to now, and subscribes
        /// to its input and focus events. Each event is re-raised on the element, so code that
        /// handles events on the element still receives them while the child covers the whole area.
        /// </summary>
        void SetAnalogClock()
        {
            this.Controls.Add(this.m_Clock);
            this.m_Clock.Dock = DockStyle.Fill;
            m_Clock.Time = DateTime.Now;

            this.m_Clock.MouseEnter += new EventHandler(Clock_MouseEnter);
            this.m_Clock.MouseLeave += new EventHandler(Clock_MouseLeave);
            this.m_Clock.MouseDown += new MouseEventHandler(Clock_MouseDown);
            this.m_Clock.MouseMove += new MouseEventHandler(Clock_MouseMove);
            this.m_Clock.MouseUp += new MouseEventHandler(Clock_MouseUp);
            this.m_Clock.MouseClick += new MouseEventHandler(Clock_MouseClick);
            this.m_Clock.DoubleClick += new EventHandler(Clock_DoubleClick);
            this.m_Clock.KeyUp += new KeyEventHandler(Clock_KeyUp);


            m_Clock.KeyDown += new KeyEventHandler(m_Clock_KeyDown);
            m_Clock.KeyPress += new KeyPressEventHandler(m_Clock_KeyPress);
            m_Clock.KeyUp += new KeyEventHandler(m_Clock_KeyUp);
            m_Clock.LostFocus += new EventHandler(m_Clock_LostFocus);
            m_Clock.GotFocus += new EventHandler(m_Clock_GotFocus);
        }

        /// <summary>
        /// Forwarders from the child clock: each one calls the matching On... method of the element
        /// with the same event arguments.
        /// </summary>
        void m_Clock_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        void m_Clock_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

        void m_Clock_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        void m_Clock_GotFocus(object sender, EventArgs e)
        {
            this.OnGotFocus(e);
        }

        void m_Clock_LostFocus(object sender, EventArgs e)
        {
            this.OnLostFocus(e);
        }

        void Clock_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        void Clock_MouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        void Clock_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        void Clock_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        void Clock_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        void Clock_MouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        void Clock_MouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        void Clock_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        #endregion

        /// <summary>
        /// Reloads images for the current path. The base background image is always dropped first.
        /// An empty path also clears the clock face. A missing model directory or a missing file
        /// returns and leaves the face as it was.
        /// </summary>
        public override void Init()
        {
            if (m_BackgroundImage != null)
            {
                m_BackgroundImage.Dispose();
                m_BackgroundImage = null;
            }
            if (m_BackImagePath == string.Empty)
            {
                if (m_Clock != null)
                {
                    if (m_Clock.FaceImage != null)
                        m_Clock.FaceImage.Dispose();
                    m_Clock.FaceImage = null;
                }
                return;
            }
            if (this.ModelDirectory == string.Empty)
                return;
            // Image files are looked up under the Data folder of the model directory, for example
            // ModelDirectory\Data\face.png for the path face.png.
            string file = System.IO.Path.Combine(this.ModelDirectory, "Data", BackgroundImagePath);
            if (!System.IO.File.Exists(file))
                return;
            // The file is loaded only as an analog clock face; in digital mode this method only
            // drops the base background image.
            if (m_Clock != null)
                m_Clock.FaceImage = Image.FromFile(file);
        }

        /// <summary>
        /// While no analog clock exists, the path is handled by the base class. Otherwise it is
        /// stored here, and the image is loaded as the clock face instead of the element
        /// background.
        /// </summary>
        public override string BackgroundImagePath
        {
            get
            {
                return base.BackgroundImagePath;
            }
            set
            {
                if (m_Clock == null)
                {
                    base.BackgroundImagePath = value;
                }
                else
                {
                    m_BackImagePath = value;
                    if (m_BackgroundImage != null)
                    {
                        m_BackgroundImage.Dispose();
                        m_BackgroundImage = null;
                    }
                    // An empty path clears the face and disposes the previous face image.
                    if (m_BackImagePath == string.Empty)
                    {
                        if (m_Clock.FaceImage != null)
                            m_Clock.FaceImage.Dispose();
                        m_Clock.FaceImage = null;
                    }
                    else
                    {
                        // As in Init, a missing model directory or a missing file returns and
                        // leaves the current face unchanged.
                        if (this.ModelDirectory == string.Empty)
                            return;
                        string file = System.IO.Path.Combine(this.ModelDirectory, "Data", BackgroundImagePath);
                        if (!System.IO.File.Exists(file))
                            return;
                        m_Clock.FaceImage = Image.FromFile(file);
                    }
                }
            }

        }

    }
}
