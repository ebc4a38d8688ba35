/*
 * Shows an RSS feed in a hosted WebBrowser by visiting the feed's item links one page at a time.
 * Start fetches the feed on a background thread, which fills a shared link list and passes
 * navigation and timer starts back to the UI thread. timer1 re-fetches the feed, timer2 moves to
 * the next link and timer3 scrolls the current page. Mouse events from the loaded HTML document
 * are forwarded to the control's own mouse handlers. The IInfoRSS properties are the settings, and
 * serialization, deserialization and Clone copy them by reflection over that interface.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;

using System.Runtime.Serialization;

using CalriVio.Services;
using CalriVio.Model;

namespace CalriVio.Elements
{
  [Serializable]
  [TypeDescriptionProvider(typeof(RSSElementTypeDescriptorProvider))]
  public class ucRSS : ucElementBase, IInfoRSS
  {
    /// <summary>
    /// Used with BeginInvoke so that calls made on the reader thread run again on the thread that
    /// owns the controls.
    /// </summary>
    protected delegate void NavigateDelegate(string Link);
    protected delegate void StartTimerDelegate(System.Windows.Forms.Timer timer);

    protected string m_URL = String.Empty;
    /// <summary>
    /// In minutes; Start turns it into the timer1 interval in milliseconds.
    /// </summary>
    protected int m_ReloadContentPeriod = 60;
    /// <summary>
    /// In minutes; Start turns it into the timer2 interval in milliseconds.
    /// </summary>
    protected int m_ChangeContentPeriod = 5;
    /// <summary>
    /// Shared between the reader thread, which clears and refills it, and timer2 on the UI thread;
    /// both take the lock on the list itself.
    /// </summary>
    protected List<string> m_RSSLinks = new List<string>();
    /// <summary>
    /// Index into m_RSSLinks of the page now shown; wrapped back to 0 whenever it reaches the list
    /// count.
    /// </summary>
    protected int m_CurrentLink;
    protected ScrollTypeEnum m_ScrollType;
    /// <summary>
    /// Seconds for one full pass of scrolling from the start of the page to its end.
    /// </summary>
    protected int m_ScrollDuration = 30;
    /// <summary>
    /// Milliseconds elapsed in the current scroll pass, advanced by timer3 and reset when a pass
    /// completes or the feed reloads.
    /// </summary>
    protected int m_ScrollElapsedTime = 0;

    public ucRSS()
    {
      MyInitComponent();
      m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_RSS");

      webBrowser1.Visible = false;
      webBrowser1.IsWebBrowserContextMenuEnabled = false;
      webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
    }

    /// <summary>
    /// Detaches the document mouse handlers added in webBrowser1_DocumentCompleted. Any exception,
    /// for example from touching the browser during finalization, is swallowed.
    /// </summary>
    ~ucRSS()
    {
      try
      {
        if (webBrowser1.Document != null)
        {
          webBrowser1.Document.MouseUp -= new HtmlElementEventHandler(Document_MouseUp);
          webBrowser1.Document.MouseMove -= new HtmlElementEventHandler(Document_MouseMove);
          webBrowser1.Document.MouseDown -= new HtmlElementEventHandler(Document_MouseDown);
          webBrowser1.Document.MouseLeave -= new HtmlElementEventHandler(Document_MouseLeave);
          webBrowser1.Document.MouseOver -= new HtmlElementEventHandler(Document_MouseOver);
          webBrowser1.Document.Click -= new HtmlElementEventHandler(Document_Click);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Restores each IInfoRSS property stored by GetObjectData. A value that is missing or of the
    /// wrong type raises SerializationException, which is logged, and that property keeps its field
    /// default. Null values and read-only properties are skipped.
    /// </summary>
    public ucRSS(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      MyInitComponent();
      m_DisplayName = cydeNex.Language.GetString("STR_ELEMENT_RSS");

      webBrowser1.Visible = false;
      webBrowser1.IsWebBrowserContextMenuEnabled = false;
      webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);

      PropertyInfo[] properties = typeof(IInfoRSS).GetProperties();
      foreach (PropertyInfo p in properties)
      {
        try
        {
          object o = info.GetValue(p.Name, p.PropertyType);
          if ((o != null) && (p.CanWrite))
          {
            p.SetValue(this, o, null);
          }
        }
        catch (SerializationException se)
        {
          EventLog.WriteEntry(this.GetType().Name, se.ToString());
        }
      }
    }

    #region MyInitComponent
    /// <summary>
    /// Builds the child controls in code. The 1000 ms intervals of timer1 and timer2 are replaced
    /// in Start, while timer3's 5000 ms stays as the scroll step. The timers are added to
    /// components, so Dispose releases them.
    /// </summary>
    private void MyInitComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.webBrowser1 = new System.Windows.Forms.WebBrowser();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.timer2 = new System.Windows.Forms.Timer(this.components);
      this.timer3 = new System.Windows.Forms.Timer(this.components);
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
      this.timer1.Interval = 1000;
      //
      // timer2
      //
      this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
      this.timer2.Interval = 1000;
      // 
      // timer3
      // 
      this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
      this.timer3.Interval = 5000;
      // 
      // ucRSS
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.webBrowser1);
      this.Name = "ucWebPage";
      this.ResumeLayout(false);
    }
    #endregion

    [DisplayName("URL")]
    [Description("URL of the RSS Feed.")]
    [Category("Behavior")]
    public string URL
    {
      get { return m_URL; }
      // Each setter raises the change notification with the old and new value before the field is
      // stored.
      set
      {
        FirePropertyChanged("URL", m_URL, value);
        m_URL = value;
      }
    }

    [DisplayName("Reload Content Period")]
    [Description("Period in which the RSS Feed should be reloaded in minutes.")]
    [Category("Behavior")]
    public int ReloadContentPeriod
    {
      get { return m_ReloadContentPeriod; }
      set
      {
        FirePropertyChanged("ReloadContentPeriod", this.m_ReloadContentPeriod, value);
        m_ReloadContentPeriod = value;
      }
    }

    [DisplayName("Change Content Period")]
    [Description("Period to switch to the next content of the RSS Feed in minutes.")]
    [Category("Behavior")]
    public int ChangeContentPeriod
    {
      get { return m_ChangeContentPeriod; }
      set
      {
        FirePropertyChanged("ChangeContentPeriod", this.m_ChangeContentPeriod, value);
        m_ChangeContentPeriod = value;
      }
    }

    [DisplayName("Scroll Type")]
    [Description("Type of the scrolling of the web page.")]
    [Category("Behavior")]
    public ScrollTypeEnum ScrollType
    {
      get { return m_ScrollType; }
      set
      {
        FirePropertyChanged("ScrollType", this.m_ScrollType, value);
        m_ScrollType = value;
      }
    }

    [DisplayName("Scroll Duration")]
    [Description("Duration of one full scroll of the page, from the top to the bottom.")]
    [Category("Behavior")]
    public int ScrollDuration
    {
      get { return m_ScrollDuration; }
      set
      {
        FirePropertyChanged("ScrollDuration", this.m_ScrollDuration, value);
        m_ScrollDuration = value;
      }
    }

    /// <summary>
    /// The browser is resized on every size change and on load, so it always fills the area inside
    /// the border.
    /// </summary>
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
    /// Writes every IInfoRSS property under its own name, reading it through the same-named
    /// property of the runtime type. A derived class that hides one of these properties therefore
    /// stores its own value.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      PropertyInfo[] properties = typeof(IInfoRSS).GetProperties();
      Type t = this.GetType();
      foreach (PropertyInfo p in properties)
      {
        object value = t.GetProperty(p.Name).GetValue(this, null);
        info.AddValue(p.Name, value);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // Outside a presentation the browser is hidden, so a centred gray placeholder reading
      // "ModelName (DisplayName)" marks the element on the design surface.
      if (!m_InPresentation)
      {
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;
        e.Graphics.DrawString(String.Format("{0} ({1})", this.ModelName, this.DisplayName),
            new Font("Verdana", 10), Brushes.Gray, ClientRectangle, stringFormat);
      }
    }

    #region IInfoModel Members
    /// <summary>
    /// Copies the base state, then each IInfoRSS property that is non-null and writable. Any
    /// exception while copying a single property is ignored, and that property keeps the clone's
    /// default.
    /// </summary>
    public override object Clone()
    {
      ucRSS clone = new ucRSS();
      CloneBase(clone);

      PropertyInfo[] properties = typeof(IInfoRSS).GetProperties();
      foreach (PropertyInfo p in properties)
      {
        try
        {
          object value = p.GetValue(this, null);
          if ((value != null) && (p.CanWrite))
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

    public override void Start()
    {
      base.Start();

      // With an empty URL nothing starts, and the browser stays hidden.
      if (URL != String.Empty)
      {
        this.webBrowser1.Visible = true;
        // Minutes to milliseconds: the default 60 gives 3,600,000 ms for reloads, and the default
        // 5 gives 300,000 ms between links.
        timer1.Interval = this.ReloadContentPeriod * 60 * 1000;
        timer2.Interval = this.ChangeContentPeriod * 60 * 1000;
        m_CurrentLink = 0;

        this.timer1.Start();

        // The first fetch runs on its own thread so the blocking HTTP request (up to 10 s) does
        // not freeze the UI. timer2 and timer3 start only once links have arrived.
        Thread t = new Thread(new ThreadStart(LoadRSSLinks));
        t.Name = "RSS_Reader_Thread";
        t.Start();
      }
    }

    public override void Stop()
    {
      // Exceptions while stopping are ignored, so Stop never throws.
      try
      {
        base.Stop();
        this.webBrowser1.Visible = false;
        this.timer1.Stop();
        this.timer2.Stop();
        this.timer3.Stop();
      }
      catch (Exception)
      {
      }
    }
    #endregion

    #region IInfoRSS Members

    protected void SetWebLayout()
    {
      if (webBrowser1 != null)
      {
        // Example: with BorderWidth 4 and a 300x200 control, the browser sits at (4,4) and
        // measures 300-8-2 = 290 by 190.
        webBrowser1.Location = new Point(BorderWidth, BorderWidth);
        webBrowser1.Size = new Size(Size.Width - (2 * BorderWidth) - (BorderWidth / 2), Size.Height - (2 * BorderWidth) - (BorderWidth / 2));
      }
    }

    /// <summary>
    /// Runs on a background thread, both from Start and from timer1. The list is emptied first, the
    /// feed is fetched with a 10 s timeout and parsed with no XML resolver, so no external
    /// resources are fetched while it loads. Each item contributes its link, falls back to its
    /// guid, and is skipped when it has no child nodes or neither element. Any failure is written
    /// to the event log.
    /// </summary>
    protected void LoadRSSLinks()
    {
      if (m_URL == String.Empty) 
      {
        return;
      }

      try
      {
        lock (m_RSSLinks) m_RSSLinks.Clear();

        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_URL);
        request.Timeout = 10000;
        WebResponse response = request.GetResponse();
        Stream rssStream = response.GetResponseStream();
        XmlDocument rssDoc = new XmlDocument();
        rssDoc.XmlResolver = null;
        try
        {
          rssDoc.Load(rssStream);
        }
        finally
        {
          // The response goes back to the connection pool, read or not.
          response.Close();
        }
        XmlNodeList rssItems = rssDoc.GetElementsByTagName("item");
        // The UI thread's timer2 reads the list, so it is filled under the lock.
        lock (m_RSSLinks)
        foreach (XmlNode rssNode in rssItems)
        {
          if (rssNode.HasChildNodes)
          {
            if (rssNode["link"] == null)
            {
              if (rssNode["guid"] != null)
              {
                m_RSSLinks.Add(rssNode["guid"].InnerText);
              }
            }
            else
            {
              m_RSSLinks.Add(rssNode["link"].InnerText);
            }
          }
        }

        // Timers and navigation are marshalled to the UI thread. If the feed shrank below the
        // saved position it restarts at 0; for example, index 7 with 5 new links shows link 0.
        if (m_RSSLinks.Count > 0)
        {
          StartTimer(timer2);
          m_ScrollElapsedTime = 0;
          StartTimer(timer3);

          if (m_CurrentLink >= m_RSSLinks.Count)
          {
            m_CurrentLink = 0;
          }

          string link = m_RSSLinks[m_CurrentLink];
          Navigate(link);
        }
      }
      catch(Exception e)
      {
        EventLog.WriteEntry("CalriVio", "Failed to read RSS content. Reported error is: " + e.ToString());
      }
    }

    /// <summary>
    /// WebBrowser must be driven from its owning thread; BeginInvoke queues the call there without
    /// blocking the reader thread.
    /// </summary>
    protected void Navigate(string Link)
    {
      if (webBrowser1.InvokeRequired)
      {
        webBrowser1.BeginInvoke(new NavigateDelegate(Navigate), Link);
      }
      else
      {
        webBrowser1.Navigate(Link);
      }
    }

    /// <summary>
    /// Windows Forms timers must be started on the UI thread, whose message loop raises their Tick
    /// events.
    /// </summary>
    protected void StartTimer(System.Windows.Forms.Timer timer)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new StartTimerDelegate(StartTimer), timer);
      }
      else
      {
        timer.Start();
      }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Runs after each page load because every navigation yields a new Document, whose events must
    /// be hooked again.
    /// </summary>
    private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
      if (webBrowser1.Document != null)
      {
        webBrowser1.Document.MouseUp += new HtmlElementEventHandler(Document_MouseUp);
        webBrowser1.Document.MouseMove += new HtmlElementEventHandler(Document_MouseMove);
        webBrowser1.Document.MouseDown += new HtmlElementEventHandler(Document_MouseDown);
        webBrowser1.Document.MouseLeave += new HtmlElementEventHandler(Document_MouseLeave);
        webBrowser1.Document.MouseOver += new HtmlElementEventHandler(Document_MouseOver);
        webBrowser1.Document.Click += new HtmlElementEventHandler(Document_Click);
      }
    }

    private void Document_MouseOver(object sender, HtmlElementEventArgs e)
    {
      base.OnMouseEnter(new EventArgs());
      e.ReturnValue = true;
    }

    private void Document_MouseLeave(object sender, HtmlElementEventArgs e)
    {
      base.OnMouseLeave(new EventArgs());
      e.ReturnValue = true;
    }

    private void Document_MouseDown(object sender, HtmlElementEventArgs e)
    {
      // A right-button press is reported as a mouse click rather than a mouse down.
      if (e.MouseButtonsPressed == MouseButtons.Right)
      {
        base.OnMouseClick(new MouseEventArgs(e.MouseButtonsPressed, 0, e.ClientMousePosition.X, e.ClientMousePosition.Y, 0));
      }
      else
      {
        base.OnMouseDown(new MouseEventArgs(e.MouseButtonsPressed, 0, e.ClientMousePosition.X, e.ClientMousePosition.Y, 0));
      }

      e.ReturnValue = true;
    }

    private void Document_MouseMove(object sender, HtmlElementEventArgs e)
    {
      base.OnMouseMove(new MouseEventArgs(e.MouseButtonsPressed, 0, e.ClientMousePosition.X, e.ClientMousePosition.Y, 0));

      e.ReturnValue = true;
    }

    private void Document_MouseUp(object sender, HtmlElementEventArgs e)
    {
      base.OnMouseUp(new MouseEventArgs(e.MouseButtonsPressed, 0, e.ClientMousePosition.X, e.ClientMousePosition.Y, 0));

      e.ReturnValue = true;
    }

    private void Document_Click(object sender, HtmlElementEventArgs e)
    {
      base.OnMouseClick(new MouseEventArgs(e.MouseButtonsPressed, 0, e.ClientMousePosition.X, e.ClientMousePosition.Y, 0));

      e.ReturnValue = true;
    }

    private void timer_Tick(object sender, System.Timers.ElapsedEventArgs e)
    {
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      try
      {
        Thread t = new Thread(new ThreadStart(LoadRSSLinks));
        t.Name = "RSS_Reader_Thread";
        t.Start();
      }
      catch(Exception ex)
      {
        EventLog.WriteEntry(this.GetType().Name, "Failed to reload RSS Feed. Reported error is: " + ex.ToString());
      }
    }

    /// <summary>
    /// Steps to the next link cyclically: with 3 links, index 2 becomes 3 and wraps to 0. Only the
    /// index and the read are locked; Navigate runs outside the lock. On an empty list the indexing
    /// throws, and the exception is logged.
    /// </summary>
    private void timer2_Tick(object sender, EventArgs e)
    {
      try
      {
        string link;
        lock (m_RSSLinks)
        {
          m_CurrentLink++;
          if (m_CurrentLink >= m_RSSLinks.Count)
          {
            m_CurrentLink = 0;
          }

          link = m_RSSLinks[m_CurrentLink];
        }
        Navigate(link);
      }
      catch(Exception ex)
      {
        EventLog.WriteEntry(this.GetType().Name, "Failed to navigate to RSS link. Reported error is: " + ex.ToString());
      }
    }

    /// <summary>
    /// Scrolls in proportion to elapsed time. With ScrollDuration 30 and a page 3000 px tall, the
    /// step is 100 px per second; each 5000 ms tick adds 5 s, so the page is at 500, 1000 … 3000.
    /// After the sixth tick the elapsed time resets, and the next pass begins again at 500.
    /// </summary>
    private void timer3_Tick(object sender, EventArgs e)
    {
      try
      {
        if (ScrollType == ScrollTypeEnum.None)
        {
          return;
        }

        // Scrolling needs an enabled scroll bar and a loaded document with a window; otherwise the
        // tick does nothing and elapsed time does not advance.
        if ((webBrowser1.ScrollBarsEnabled) && (webBrowser1.Document != null) && (webBrowser1.Document.Window != null))
        {
          m_ScrollElapsedTime += timer3.Interval;
          
          if (ScrollType == ScrollTypeEnum.Down)
          {
            double yStep = ((double)webBrowser1.Document.Body.ScrollRectangle.Height / (double)ScrollDuration);
            webBrowser1.Document.Window.ScrollTo(webBrowser1.Document.Body.ScrollLeft, (int)(yStep * (m_ScrollElapsedTime / 1000d)));
          }
          else if (ScrollType == ScrollTypeEnum.Right)
          {
            double xStep = ((double)webBrowser1.Document.Body.ScrollRectangle.Width / (double)ScrollDuration);
            webBrowser1.Document.Window.ScrollTo((int)(xStep * (m_ScrollElapsedTime / 1000d)), webBrowser1.Document.Body.ScrollTop);
          }

          // Integer seconds are compared, so the pass ends on the first tick at or beyond
          // ScrollDuration.
          if ((m_ScrollElapsedTime / 1000) >= ScrollDuration)
          {
            m_ScrollElapsedTime = 0;
          }
        }
      }
      catch (Exception ex)
      {
        EventLog.WriteEntry(this.GetType().Name, "Failed to scroll the browser. Reported error is: " + ex.ToString());
      }
    }
    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.Timer timer2;
    private System.Windows.Forms.Timer timer3;
    private System.Windows.Forms.WebBrowser webBrowser1;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Disposing components also disposes the three timers, which were registered in that
      // container by MyInitComponent.
      if (disposing && (components != null))
      {
        components.Dispose();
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
      // ucRSS
      // 
      this.BackColor = System.Drawing.Color.Transparent;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "ucRSS";
      this.Size = new System.Drawing.Size(273, 235);
      this.ResumeLayout(false);
    }
    #endregion

  }
}
