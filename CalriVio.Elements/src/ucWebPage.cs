using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CalriVio.Elements;
using CalriVio.Elements.Factory;
using CalriVio.Model;
using CalriVio.Services;
using PortalBuilder.Base.Inercept;

namespace CalriVio.Elements
{
    /// <summary>
    /// Control used to display web pages.
    /// </summary>
    [Serializable()]
	[TypeDescriptionProvider(typeof(WebElementTypeDescriptorProvider))]
	public class ucWebPage : ucElementBase, IInfoWebPage
	{
        /// <summary>
        /// URL of the web page.
        /// </summary>
        protected string m_URL = string.Empty;
        /// <summary>
        /// Type of the scrolling of the web page.
        /// </summary>
        protected ScrollTypeEnum m_ScrollType;
        ///<summary>
        /// Duration of one full scroll of the page, from the top to the bottom.
        ///</summary>
        protected Int32 m_ScrollDuration = 30;
        /// <summary>
        /// Time elapsed since the last scroll.
        /// </summary>
        protected Int32 m_ScrollElapsedTime;
        /// <summary>
        /// Period, in minutes, of refreshing the page.
        /// </summary>
        protected Int32 m_RefreshPeriod = 15;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;

        #region Constructors

        /// <summary>
        /// Default constructor for ucWebPage.
        /// </summary>
        public ucWebPage()
            : base()
        {
            MyInitComponent();
            m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_WEB");
            webBrowser1.Visible = false;
            // Disable the WebBrowser's context menu.
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            // Forward the document's mouse events once it has loaded.
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;

        }

        /// <summary>
        /// Destructor for ucWebPage.
        /// </summary>
        ~ucWebPage()
        {
            try
            {
                if (webBrowser1.Document != null)
                {
                    webBrowser1.Document.MouseUp -= Document_MouseUp;
                    webBrowser1.Document.MouseMove -= Document_MouseMove;
                    webBrowser1.Document.MouseDown -= Document_MouseDown;
                    webBrowser1.Document.MouseLeave -= Document_MouseLeave;
                    webBrowser1.Document.MouseOver -= Document_MouseOver;
                    webBrowser1.Document.Click -= Document_Click;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Constructor necessary to deserialize this control.
        /// </summary>
        /// <param name="info">Serialization information for this control./></param>
        /// <param name="context">Streaming context for this control.</param>
        public ucWebPage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            MyInitComponent();
            m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_WEB");
            webBrowser1.Visible = false;
            // Disable the WebBrowser's context menu.
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            // Forward the document's mouse events once it has loaded.
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            // Every IInfoWebPage property is read back under its own name, which is the same name
            // GetObjectData writes. Renaming a property breaks older saved data for it. A missing
            // entry is logged, and that property keeps its default.
            PropertyInfo[] pi = typeof(IInfoWebPage).GetProperties();
            foreach (PropertyInfo p in pi)
            {
                try
                {
                    object value = info.GetValue(p.Name, p.PropertyType);
                    if (value != null && p.CanWrite)
                    {
                        // Values are assigned through the setters, so they raise property changes,
                        // and setting URL starts navigation.
                        p.SetValue(this, value, null);
                    }
                }
                catch (SerializationException ex)
                {
                    System.Diagnostics.EventLog.WriteEntry(this.GetType().Name, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Creates the web browser and the timers of this element.
        /// </summary>
        private void MyInitComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(14, 14);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(358, 291);
            this.webBrowser1.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.timer1.Interval = m_RefreshPeriod * 60 * 1000;
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            this.timer2.Interval = 1000;
            // 
            // ucWebPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.webBrowser1);
            this.Name = "ucWebPage";
            this.ResumeLayout(false);
        }
        #endregion
        #region Properties

        /// <summary>
        /// URL of the web page.
        /// </summary>
        [Description("URL of the web page.")]
        [Category("Behavior")]
        [DisplayName("URL")]
        public string URL
        {
            get
            {
                return this.m_URL;
            }
            set
            {
                // The change is raised with the old value before the field is updated.
                this.FirePropertyChanged("URL", m_URL, value);
                this.m_URL = value;
                // An empty URL hides the browser, so the placeholder text drawn in OnPaint shows
                // through. Any other URL is loaded at once.
                if (this.URL != string.Empty)
                {
                    webBrowser1.Visible = true;
                    webBrowser1.Navigate(this.URL);
                }
                else
                {
                    webBrowser1.Visible = false;
                }
            }
        }  

        /// <summary>
        /// Type of the scrolling of the web page.
        /// </summary>
        [Description("Type of the scrolling of the web page.")]
        [Category("Behavior")]
        [DisplayName("Scroll Type")]
        public ScrollTypeEnum ScrollType
        {
            get
            {
                return this.m_ScrollType;
            }
            set
            {
                this.FirePropertyChanged("ScrollType", this.m_ScrollType, value);
                this.m_ScrollType = value;
            }
        }
        /// <summary>
        /// Duration of one full scroll of the page, from the top to the bottom.
        /// </summary>
        [Description("Duration of one full scroll of the page, from the top to the bottom.")]
        [Category("Behavior")]
        [DisplayName("Scroll Duration")]
        public Int32 ScrollDuration
        {
            get
            {
                return this.m_ScrollDuration;
            }
            set
            {
                this.FirePropertyChanged("ScrollDuration", this.m_ScrollDuration, value);
                this.m_ScrollDuration = value;
            }
        }
        /// <summary>
        /// Period, in minutes, of refreshing the page.
        /// </summary>
        [Description("Period, in minutes, of refreshing the page.")]
        [Category("Behavior")]
        [DisplayName("Refresh Period")]
        public Int32 RefreshPeriod
        {
            get
            {
                return this.m_RefreshPeriod;
            }
            set
            {
                this.FirePropertyChanged("RefreshPeriod", this.m_RefreshPeriod, value);
                this.m_RefreshPeriod = value;
                if (m_RefreshPeriod != 0)
                {
                    // Minutes are converted to milliseconds, so 15 gives 900000. Zero leaves the
                    // previous interval in place. Above 35791 the product no longer fits in Int32.
                    timer1.Interval = m_RefreshPeriod * 60 * 1000;
                }
            }
        }
        #endregion

        #region Overridden Methods
        
        /// <summary>
        /// Method overriden to refresh controls layout when the element is resized.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            SetWebLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            SetWebLayout();
        }
        /// <summary>
        /// Implements ISerializable interface, to serialize this control.
        /// </summary>
        /// <param name="info">Data on serialization information object.</param>
        /// <param name="context">Streaming Context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The values are written under the IInfoWebPage property names, which the
            // deserializing constructor reads back.
            PropertyInfo[] pi = typeof(IInfoWebPage).GetProperties();
            Type dataType = this.GetType();
            object value;
            foreach (PropertyInfo p in pi)
            {
                value = dataType.GetProperty(p.Name).GetValue(this, null);
                info.AddValue(p.Name, value);
            }
        }
        /// <summary>
        /// Method overriden to draw the cotrols information.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.PaintEventArgs"/> contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
            // The name label is drawn only while editing, never during presentation.
            if (!m_InPresentation)
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(string.Format("{0} ({1})", ModelName, DisplayName), new Font("Verdana", 10), Brushes.Gray, this.ClientRectangle, sf);
            }
		}
        /// <summary>
        /// Returns an exact copy of this object.
        /// </summary>
        /// <returns>A System.Object that is a copy of this instance.</returns>
        public override object Clone()
        {
            ucWebPage clone = new ucWebPage();

            CloneBase(clone);
           PropertyInfo[] pi = typeof(IInfoWebPage).GetProperties();
            object value;
            foreach (PropertyInfo p in pi)
            {
                try
                {
                    // Values are copied through the interface setters, so copying URL makes the
                    // clone navigate. A property that fails to copy is skipped.
                    value = p.GetValue(this, null);
                    if (value != null && p.CanWrite)
                    {
                        p.SetValue(clone, value, null);
                    }
                }
                catch (Exception)
                {
                }
            }
            return clone;
        }
        /// <summary>
        /// Starts the element's presentation.
        /// </summary>
        public override void Start()
        {
            base.Start();
            // The elapsed time is reset so each presentation starts scrolling from the beginning
            // of the page.
            m_ScrollElapsedTime = 0;
            // With a URL set, the reload timer runs; the scroll timer runs only when a scroll type
            // other than None is chosen.
            if (URL != string.Empty)
            {
                this.timer1.Start();
                if (this.ScrollType != ScrollTypeEnum.None)
                    this.timer2.Start();
            }
        }
        /// <summary>
        /// Signals that element's presentation must be stopped.
        /// </summary>
        public override void Stop()
        {
            try
            {
                base.Stop();
                this.timer1.Stop();
                this.timer2.Stop();
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Control Methods

        /// <summary>
        /// Sets the layout of the WebBrowser control.
        /// </summary>
        protected void SetWebLayout()
        {
            if (this.webBrowser1 != null)
            {
                webBrowser1.Location = new Point(this.BorderWidth, this.BorderWidth);
                // Half a border more is taken off each dimension, using integer division. For
                // example, a border of 4 on a 200x100 element gives a browser at (4,4) sized
                // 190x86.
                webBrowser1.Size = new Size(this.Size.Width - (2 * this.BorderWidth) - this.BorderWidth / 2, this.Size.Height - (2 * this.BorderWidth) - this.BorderWidth / 2);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// The mouse handlers are attached to the document that has just loaded, and the finalizer
        /// detaches the same set.
        /// </summary>
        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (webBrowser1.Document != null)
            {
                webBrowser1.Document.MouseUp += Document_MouseUp;
                webBrowser1.Document.MouseMove += Document_MouseMove;
                webBrowser1.Document.MouseDown += Document_MouseDown;
                webBrowser1.Document.MouseLeave += Document_MouseLeave;
                webBrowser1.Document.MouseOver += Document_MouseOver;
                webBrowser1.Document.Click += Document_Click;
            }
        }

        private void Document_MouseOver(object sender, HtmlElementEventArgs e)
        {
            this.OnMouseEnter(new EventArgs());
            // Setting ReturnValue to true leaves the document's own handling of the event in
            // place.
            e.ReturnValue = true;
        }

        private void Document_MouseLeave(object sender, HtmlElementEventArgs e)
        {
            this.OnMouseLeave(new EventArgs());
            e.ReturnValue = true;
        }

        private void Document_MouseDown(object sender, HtmlElementEventArgs e)
        {
            // A right button press is reported as a click rather than a mouse down.
            if (e.MouseButtonsPressed == MouseButtons.Right)
            {
                this.OnMouseClick(new MouseEventArgs(e.MouseButtonsPressed, 1, e.ClientMousePosition.X, e.ClientMousePosition.Y, 1));
            }
            else
            {
                this.OnMouseDown(new MouseEventArgs(e.MouseButtonsPressed, 1, e.ClientMousePosition.X, e.ClientMousePosition.Y, 1));
            }
            e.ReturnValue = true;
        }

        private void Document_MouseMove(object sender, HtmlElementEventArgs e)
        {
            this.OnMouseMove(new MouseEventArgs(e.MouseButtonsPressed, 1, e.ClientMousePosition.X, e.ClientMousePosition.Y, 1));
            e.ReturnValue = true;
        }

        private void Document_MouseUp(object sender, HtmlElementEventArgs e)
        {
            this.OnMouseUp(new MouseEventArgs(e.MouseButtonsPressed, 1, e.ClientMousePosition.X, e.ClientMousePosition.Y, 1));
            e.ReturnValue = true;
        }

        private void Document_Click(object sender, HtmlElementEventArgs e)
        {
            this.OnMouseClick(new MouseEventArgs(e.MouseButtonsPressed, 1, e.ClientMousePosition.X, e.ClientMousePosition.Y, 1));
            e.ReturnValue = true;
        }
        /// <summary>
        /// Timer event handler.
        /// </summary>
        /// <param name="sender">Object where the event happened.</param>
        /// <param name="e">A <see cref="System.Timers.ElapsedEventArgs"/> contains the event data.</param>
        private void timer_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
        }
        /// <summary>
        /// Refreshes the current web page.
        /// </summary>
        /// <param name="sender">Object where the event happened.</param>
        /// <param name="e">A <see cref="EventArgs"/> contains the event data.</param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // A full refresh reloads the page, not just its cached copy.
                if (webBrowser1.Url.AbsoluteUri != string.Empty)
                {
                    webBrowser1.Refresh(WebBrowserRefreshOption.Completely);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry(this.GetType().Name, string.Format("Failed to refresh the browser. Reported error is: {0}", ex.ToString()));
            }
        }
        /// <summary>
        /// Scrolls the web page.
        /// </summary>
        /// <param name="sender">Object where the event happened.</param>
        /// <param name="e">A <see cref="EventArgs"/> contains the event data.</param>
        private void timer2_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.ScrollType == ScrollTypeEnum.None)
                {
                    return;
                }
                // Scrolling needs scroll bars and a loaded document window; otherwise the tick
                // does nothing and no time is counted.
                if (webBrowser1.ScrollBarsEnabled && webBrowser1.Document != null && webBrowser1.Document.Window != null)
                {
                    // Each tick adds the timer interval, which is 1000 ms, to the elapsed time.
                    this.m_ScrollElapsedTime += timer2.Interval;
                    if (this.ScrollType == ScrollTypeEnum.Down)
                    {
                        // This gives pixels per second of duration. For example, a body 3000 px
                        // high with a 30 s duration gives 100 per second, so after 5 ticks (5000
                        // ms) the page is at 500 px. The horizontal position is kept.
                        double pixelsPerSecond = (double)webBrowser1.Document.Body.ScrollRectangle.Height / (double)this.ScrollDuration;
                        webBrowser1.Document.Window.ScrollTo(webBrowser1.Document.Body.ScrollLeft, (int)(pixelsPerSecond * ((double)this.m_ScrollElapsedTime / 1000)));
                    }
                    else if (this.ScrollType == ScrollTypeEnum.Right)
                    {
                        // This works the same way across the width, and the vertical position is
                        // kept.
                        double pixelsPerSecond = (double)webBrowser1.Document.Body.ScrollRectangle.Width / (double)this.ScrollDuration;
                        webBrowser1.Document.Window.ScrollTo((int)(pixelsPerSecond * ((double)this.m_ScrollElapsedTime / 1000)), webBrowser1.Document.Body.ScrollTop);
                    }
                    // Elapsed time is measured in milliseconds and the duration in seconds, so
                    // integer division is used to compare them. With a duration of 30, the reset
                    // happens on the tick that reaches 30000 ms, after the page has been scrolled
                    // to its end. The next pass starts again from the top.
                    if (this.m_ScrollElapsedTime / 1000 >= this.ScrollDuration)
                    {
                        this.m_ScrollElapsedTime = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry(this.GetType().Name, string.Format("Failed to scroll the browser. Reported error is: {0}",ex.ToString()));
            }
        }
        #endregion

        #region IDispose Methods
        /// <summary>
        /// Disposes the Control.
        /// </summary>
        /// <param name="disposing">Indicates whether to release not only managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // ucWebPage
            // 
            this.IsDirty = true;
            this.ModelPosition = new System.Drawing.Point(15, 15);
            this.Name = "ucWebPage";
            this.ResumeLayout(false);
        }
    }

    public class CInfoWebBuilder : CInfoElementBuilder
    {
        /// <summary>
        /// Returns element's description.
        /// </summary>
        public override CInfoElementDescriptor ElementDescription
        {
            get
            {
                CInfoElementDescriptor description = new CInfoElementDescriptor();
                description.DisplayName = cydeNex.Language.GetString("STR_ELEMENT_WEB");
                description.ElementName = description.DisplayName;
                // The type is recorded by the short class name.
                description.Type = typeof(ucWebPage).Name;
                return description;
            }
        }
        /// <summary>
        /// Returns a new instance of the element.
        /// </summary>
        /// <returns></returns>
        protected override IInfoElement Build()
        {
            return new ucWebPage();
        }
        /// <summary>
        /// Returns a new instance of the element with constructor values.
        /// </summary>
        /// <param name="constructorValues"></param>
        /// <returns></returns>
        protected override IInfoElement Build(object[] constructorValues)
        {
            return new ucWebPage();
        }
    }

    public class WebElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// This wraps the provider already registered for ucWebPage, so the default descriptors are
        /// filtered rather than replaced.
        /// </summary>
        public WebElementTypeDescriptorProvider()
            : base(TypeDescriptor.GetProvider(typeof(ucWebPage)))
        {
        }
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor defaultDescriptor = base.GetTypeDescriptor(objectType, instance);
            return new WebElementTypeDescriptor(defaultDescriptor);
        }
    }

    public class WebElementTypeDescriptor : CustomTypeDescriptor
    {
        protected List<string> m_ShowProperties;
        public WebElementTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
            m_ShowProperties = new List<string>();
            //Model properties
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
            foreach (PropertyDescriptor pd in pdc)
            {
                m_ShowProperties.Add(pd.Name);
            }
            //Element properties
            pdc = TypeDescriptor.GetProperties(typeof(IInfoElement));
            foreach (PropertyDescriptor pd in pdc)
            {
                m_ShowProperties.Add(pd.Name);
            }
            //Web page properties
            pdc = TypeDescriptor.GetProperties(typeof(IInfoWebPage));
            foreach (PropertyDescriptor pd in pdc)
            {
                m_ShowProperties.Add(pd.Name);
            }
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection originalCollection = base.GetProperties(attributes);
            PropertyDescriptorCollection newCollection = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor p in originalCollection)
            {
                // Only properties whose names belong to IInfoBaseModel, IInfoElement or
                // IInfoWebPage appear in the property grid.
                if (m_ShowProperties.Contains(p.Name))
                {
                    newCollection.Add(p);
                }
            }
            return newCollection;
        }
    }
}
