namespace CalriVio.Elements
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Forms;
	using System.Runtime.Serialization;
	
	[Serializable]
	[TypeDescriptionProvider(typeof(TextElementTypeDescriptorProvider))]
	public class ucText : CalriVio.Elements.ucElementBase , IInfoText
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected TextEffectEnum m_TextEffect;

        protected TextAlignmentEnum m_Alignment;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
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
            this.SuspendLayout();
            // 
            // ucText
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.IsDirty = true;
            this.ModelPosition = new System.Drawing.Point(15, 15);
            this.Name = "ucText";
            this.ResumeLayout(false);

		}
		#endregion

		//Private/Protected variables
		protected string m_ElementText = string.Empty;		
		protected Font m_ElementFont =new Font("Arial",15);
		protected Color m_ForeColor = Color.Yellow;
		protected DirectionEnum m_Direction = DirectionEnum.Up;
		protected int m_ScrollSpeed = 5;
		protected int m_EffectDuration = 20;
		protected Point m_CurrentTextPosition = new Point(0,0);
		protected Brush m_TextBrush = new SolidBrush(Color.Black);
		protected int m_BounceSign = 1;
		protected System.Timers.Timer m_Timer = new System.Timers.Timer();

		public ucText()
		{
			MyInitComponent();
			m_DisplayName = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_TEXT");			
			m_Timer.Elapsed +=new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
			// The ticks run on the UI thread, where painting and resizing read the same fields.
			m_Timer.SynchronizingObject = this;
		}
		/// <summary>
		/// This constructor is needed when the serialized objects are serialized using
		/// SOAP. This is required by the SOAP Serializer in order to deserialize them
		/// and re-create them as objects of the type wanted.
		/// </summary>
		/// <param name="info">A holder of the values in the serialized objects.</param>
		/// <param name="context">The context of the streamed objects.</param>
		public ucText(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			MyInitComponent();
			m_DisplayName = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_TEXT");
			// Restores every IInfoText property by name. Entries missing from older streams throw
			// SerializationException and are skipped, leaving the default in place.
			PropertyInfo[] allProperties = typeof(IInfoText).GetProperties();
			
			foreach (PropertyInfo pi in allProperties)
			{
				try
				{
					// Null values and read-only properties are skipped, so defaults survive.
					object value = info.GetValue(pi.Name, pi.PropertyType);
					if (value != null && pi.CanWrite)
					   pi.SetValue(this,value,null);
				}
				catch (SerializationException)
				{}
			}

			// The handler is attached only after properties are restored. Restoring ScrollSpeed
			// may already have set the timer interval.
			m_Timer.Elapsed +=new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
			// The ticks run on the UI thread, where painting and resizing read the same fields.
			m_Timer.SynchronizingObject = this;
		}
						
		~ucText()
		{
			Dispose(false);
		}
		/// <summary>
		/// This method should be used instead of the component designer generated one.
		/// While this method basically calls the same methods it's not the same, because
		/// when changing users controls while hosted by the Component Designer an error is
		/// generated because it checks for exact class code and this class doesn't have
		/// the right one, so make changes to this method accordingly when creating controls
		/// which change the base control. Recommended to change when changing this class's type.
		/// </summary>
		private void MyInitComponent()
		{
			this.SuspendLayout();
			// 
			// ucText
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;			
			this.Name = "ucText";
			this.ResumeLayout(false);				
		}	

		#region IInfoText Members
		/// <summary>
		/// Gets or sets the text that will be shown on this control.
		/// </summary>
		[Description("Text of the element.")]
		[Category("Behavior")]
		[DisplayName("Text")]
		[Editor(typeof(CalriVio.Elements.ElementTextPropertyEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string ElementText 
		{
			get
			{
				return m_ElementText;
			}
			set
			{				
				// The change is reported before the assignment, so listeners receive both the old
				// and the new value.
				FirePropertyChanged("ElementText",m_ElementText,value);
				m_ElementText = value;
			}
		}

		/// <summary>
		/// Gets or sets the text font
		/// </summary>
		[Description("Font of the text of the element.")]
		[DisplayName("Font")]
		[Category("Appearance")]
		public Font ElementFont 
		{
			get
			{
				return m_ElementFont;
			}
			set
			{								
				FirePropertyChanged("ElementFont",m_ElementFont,value);
				m_ElementFont = value;
			}
		}

		/// <summary>
		/// Gets or sets the text color.
		/// </summary>
		[Description("Color of the text of the element.")]
		[DisplayName("Fore Color")]
		[Category("Appearance")]
		public Color ElementForeColor 
		{
			get
			{
				return m_ForeColor;
			}
			set
			{
				FirePropertyChanged("ElementForeColor",m_ForeColor,value);
				m_ForeColor = value;				
				// The old brush is disposed before replacement because each SolidBrush holds a GDI
				// handle. The brush is read from OnPaint, so the swap must stay on the UI thread.
				m_TextBrush.Dispose();
				m_TextBrush = new SolidBrush(m_ForeColor);
			}
		}

		/// <summary>
		/// Gets or sets the transition effect of the element.
		/// </summary>
		[Description("Type of the transition effect of the element.")]
		[Category("Behavior")]
		[DisplayName("Effect")]
		public TextEffectEnum Effect
		{
			get
			{
				return m_TextEffect;
			}
			set
			{				
				FirePropertyChanged("Effect",m_TextEffect,value);
				m_TextEffect = value;
			}
		}

		/// <summary>
		/// Gets or sets the transition direction of the element.
		/// </summary>
		[Description("Direction of the transition effect of the element.")]
		[Category("Behavior")]
		[DisplayName("Effect Direction")]
		public DirectionEnum EffectDirection
		{
			get
			{
				return m_Direction;
			}
			set
			{				
				FirePropertyChanged("EffectDirection",m_Direction,value);
				m_Direction = value;
			}
		}

		/// <summary>
		/// Gets or sets the element's effect scroll speed (in case of text scroll effect).
		/// </summary>
		[Description("Speed of the transition effect of the element.")]
		[Category("Behavior")]
		[DisplayName("Speed")]
		public int ScrollSpeed
		{
			get
			{
				return m_ScrollSpeed;
			}
			set
			{				
				FirePropertyChanged("ScrollSpeed",m_ScrollSpeed,value);
				m_ScrollSpeed = value;
				// Any speed change updates the interval immediately, even while the timer is
				// running.
				if (m_Timer != null) 
				    m_Timer.Interval = GetTimerInterval();
			}
		}

		/// <summary>
		/// Gets or sets the duration of the bounce effect in seconds.
		/// </summary>
		[Description("Duration of the transition effect of the element.")]
		[Category("Behavior")]
		[DisplayName("Effect Duration")]
		public int EffectDuration
		{
			get
			{
				return m_EffectDuration;
			}
			set
			{
				FirePropertyChanged("EffectDuration",m_EffectDuration,value);
				m_EffectDuration = value;
			}
		}

        /// <summary>
        /// Gets or sets the text alignment of the ucText control.
        /// </summary>
        [Description("Alignment of the element's text.")]
        [Category("Appearance")]
        [Browsable(false)]
        [DisplayName("Text Alignment")]
        public TextAlignmentEnum TextAlignment
        {
            get
            {
                return m_Alignment;
            }
            set
            {
                FirePropertyChanged("TextAlignment",m_Alignment,value);
                m_Alignment = value;
            }

        }

		#endregion
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// Paint errors are swallowed so that a failed draw, for example from a disposed font,
			// does not take down the screen.
			try
			{
				base.OnPaint (e);
				//Better quality
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

				//Draw the element text
				RectangleF destRect = new RectangleF(m_CurrentTextPosition.X,m_CurrentTextPosition.Y,
					ClientArea.Width - m_CurrentTextPosition.X,ClientArea.Height - m_CurrentTextPosition.Y);
				e.Graphics.DrawString(ElementText,ElementFont,m_TextBrush,destRect);
						
			}
			catch(Exception)
			{				
			}
		}

		/// <summary>
		/// Starts the element, if any animation must be started, the action is
		/// taken at this moment.
		/// </summary>
		public override void Start()
		{			
			base.Start ();
			//Initialize animation
			//This avoids heavy processor use in the preferences window designer.			
			if ((Effect != TextEffectEnum.None) && (ElementText != string.Empty))
			{
				// Position must be set before the timer starts, or the first tick moves from a
				// stale spot.
				CalculateTextStartupPosition();
				m_Timer.Start();
			}
			
		}

		/// <summary>
		/// Stops the element, any timers or threads are stopped.
		/// </summary>
		public override void Stop()
		{			
			base.Stop ();
			//Terminate any animations
			m_Timer.Stop();
			// Resets to a rest position; m_Size is used here instead of base.Size.
			m_CurrentTextPosition = new Point(0,m_Size.Height/2);			
		}
		
		/// <summary>
		/// Overrided to modify the text starting position when the client area is changed.		
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);					
			// Keeps the text centred vertically for horizontal motion, and on the left edge for
			// vertical motion, when the element is resized.
			switch (EffectDirection)
			{
				case DirectionEnum.Left:
					m_CurrentTextPosition = 
						new Point(m_CurrentTextPosition.X,base.Size.Height/2 - GetTextHeight()/2);
					break;
				case DirectionEnum.Right:
					m_CurrentTextPosition = 
						new Point(m_CurrentTextPosition.X,base.Size.Height/2 - GetTextHeight()/2);
					break;
				case DirectionEnum.Down:
					m_CurrentTextPosition = 
						new Point(0,m_CurrentTextPosition.Y);
					break;
				case DirectionEnum.Up:            
					m_CurrentTextPosition = 
						new Point(0,m_CurrentTextPosition.Y);
					break;
                default:
                    break;
			}
		}
		
		/// <summary>
		/// Allocates new memory and performs a strict copy of all class members
		/// in the new instance.
		/// </summary>
		/// <returns>A virtually identical but distinct image of self.</returns>
		public override object Clone()
		{			
			ucText newText = new ucText();
			// Base state is copied first, so that property setters run against an already
			// configured element.
			CloneBase(newText);

			//Reflection solution, much nicer and codeless

			PropertyInfo[] allProperties = typeof(IInfoText).GetProperties();
			object value;
			foreach (PropertyInfo pi in allProperties)
			{
				try
				{
					value = pi.GetValue(this,null);
					if (value != null && pi.CanWrite)
						pi.SetValue(newText,value,null);
				}
				catch (Exception)
				{
				}
			}
			return newText;			
		}

		/// <summary>
		/// Overrides base.init to be sure that the element is ready to work.
		/// </summary>
		public override void Init()
		{
			base.Init ();
			// Init recomputes the start position so that a freshly loaded element is placed
			// correctly before Start.
			CalculateTextStartupPosition();
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			PropertyInfo[] allProperties = typeof(IInfoText).GetProperties();
			Type typeOfThis = this.GetType();					
			object value;
			foreach (PropertyInfo pi in allProperties)
			{
				// Values are read through the runtime type, so derived classes that hide these
				// properties save their own values. Reading must match the names used in the
				// deserializing constructor.
				value = typeOfThis.GetProperty(pi.Name).GetValue(this,null);				
				info.AddValue(pi.Name,value);
			}
		}

		#region Private members
		/// <summary>
		/// Handles the Timer.Elapsed event to perform the text transition.
		/// </summary>
		private void m_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
            // This runs on the UI thread, through the timer's SynchronizingObject. Exceptions are
            // swallowed so that a failing tick cannot stop the animation.
            try
            {
                double intervalMilliseconds;
                double pixelStep;
				// Checked before measuring because empty text gives nothing to move and no
				// animation was started for it.
				if (ElementText == string.Empty)
			        return;
				//Adjust the text scroll speed
				intervalMilliseconds = m_Timer.Interval;
				// Step per tick is (travel distance / EffectDuration) * tick seconds, rounded up,
				// so one full pass takes roughly EffectDuration seconds. Example: width 400, text
				// 100, duration 20, interval 95 ms gives ceil(25 * 0.095) = 3 pixels. Rounding up
				// keeps the step at least 1 pixel, so the text never stalls. An EffectDuration of
				// 0 gives an infinite step, and Convert.ToInt32 then throws into the catch below.
				pixelStep = Math.Ceiling(((double)(m_Size.Width + GetTextWidth() ) / EffectDuration) * (intervalMilliseconds /1000.0));
                // Vertical step, computed the same way from the height plus the text height, so
                // vertical passes also take about EffectDuration seconds.
                double pixelStepY = Math.Ceiling(((double)(m_Size.Height + GetTextHeight() ) / EffectDuration) * (intervalMilliseconds /1000.0));
                switch (m_TextEffect)
                {
                    case TextEffectEnum.Scroll:
                        switch (this.EffectDirection)
                        {
                            case DirectionEnum.Left:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X - Convert.ToInt32(pixelStep), m_CurrentTextPosition.Y);
                                // Scroll wraps around: once the text has fully left the far edge
                                // it restarts from the entering edge.
                                if (m_CurrentTextPosition.X + GetTextWidth() <= 0)
                                {
                                    CalculateTextStartupPosition();
                                }
                                break;
                            case DirectionEnum.Right:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X + Convert.ToInt32(pixelStep), m_CurrentTextPosition.Y);
                                if (m_CurrentTextPosition.X >= base.Size.Width)
                                {
                                    CalculateTextStartupPosition();
                                }
                                break;
                            case DirectionEnum.Down:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X, m_CurrentTextPosition.Y + Convert.ToInt32(pixelStepY));
                                if (m_CurrentTextPosition.Y >= base.Size.Height)
                                {
                                    CalculateTextStartupPosition();
                                }
                                break;
                            case DirectionEnum.Up:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X, m_CurrentTextPosition.Y - Convert.ToInt32(pixelStepY));
                                if (m_CurrentTextPosition.Y + GetTextHeight() <= 0)
                                {
                                    CalculateTextStartupPosition();
                                }
                                break;
                        }
                        break;
                    case TextEffectEnum.Slide:
                        switch (this.EffectDirection)
                        {
                            case DirectionEnum.Left:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X - Convert.ToInt32(pixelStep), m_CurrentTextPosition.Y);
                                // Slide stops the timer once the text reaches its resting edge.
                                // After that the text stays put until Start is called again.
                                if (m_CurrentTextPosition.X <= 0)
                                    m_Timer.Stop();
                                break;
                            case DirectionEnum.Right:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X + Convert.ToInt32(pixelStep), m_CurrentTextPosition.Y);
                                if (m_CurrentTextPosition.X + GetTextWidth() >= base.Size.Width)
                                    m_Timer.Stop();
                                break;
                            case DirectionEnum.Down:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X, m_CurrentTextPosition.Y + Convert.ToInt32(pixelStepY));
                                if (m_CurrentTextPosition.Y + GetTextHeight() >= base.Size.Height)
                                    m_Timer.Stop();
                                break;
                            case DirectionEnum.Up:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X, m_CurrentTextPosition.Y - Convert.ToInt32(pixelStepY));
                                if (m_CurrentTextPosition.Y <= 0)
                                    m_Timer.Stop();
                                break;
                        }
                        break;
                    case TextEffectEnum.Bounce:
                        switch (this.EffectDirection)
                        {
                            case DirectionEnum.Left:
                                // Bounce moves by step * m_BounceSign and flips the sign at either
                                // edge. Left and Right differ only in which edge test is tried
                                // first, which matters only when the text is wider than the
                                // element.
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X + Convert.ToInt32(pixelStep) * m_BounceSign, m_CurrentTextPosition.Y);
                                // Starting off-screen at X = Width with sign -1, the text first
                                // travels inward. The right-edge test would otherwise flip the
                                // sign immediately, since the text begins past that edge.
                                if (m_CurrentTextPosition.X <= 0)
                                    m_BounceSign = 1;
                                else if (m_CurrentTextPosition.X + GetTextWidth() >= base.Size.Width)
                                    m_BounceSign = -1;
                                break;
                            case DirectionEnum.Right:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X + Convert.ToInt32(pixelStep) * m_BounceSign, m_CurrentTextPosition.Y);
                                if (m_CurrentTextPosition.X + GetTextWidth() >= base.Size.Width)
                                    m_BounceSign = -1;
                                else if (m_CurrentTextPosition.X <= 0)
                                    m_BounceSign = 1;
                                break;
                            case DirectionEnum.Down:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X, m_CurrentTextPosition.Y + Convert.ToInt32(pixelStepY) * m_BounceSign);
                                if (m_CurrentTextPosition.Y + GetTextHeight() >= base.Size.Height)
                                    m_BounceSign = -1;
                                else if (m_CurrentTextPosition.Y <= 0)
                                    m_BounceSign = 1;
                                break;
                            case DirectionEnum.Up:
                                m_CurrentTextPosition =
                                    new Point(m_CurrentTextPosition.X, m_CurrentTextPosition.Y + Convert.ToInt32(pixelStepY) * m_BounceSign);
                                if (m_CurrentTextPosition.Y <= 0)
                                    m_BounceSign = 1;
                                else if (m_CurrentTextPosition.Y + GetTextHeight() >= base.Size.Height)
                                    m_BounceSign = -1;
                                break;
                            default:
                                break;
                        }
                        break;
                }
				// Invalidate only queues a repaint; the drawing itself happens later in OnPaint.
				this.Invalidate();
			}
			catch(Exception)
			{				
			}
		}
		/// <summary>
		/// Takes the starting position from the element direction and the client area size.
		/// </summary>
		private void CalculateTextStartupPosition()
		{		
			if (ElementText == string.Empty)
				return;
			// Outside presentation mode the text is pinned to the top-left corner, so the designer
			// shows it statically.
			if (!m_InPresentation) 
			{
				m_CurrentTextPosition = new Point(0,0);
				return;
			}

			// Scroll and Slide start fully outside the element on the side opposite the direction
			// of travel, so the text enters gradually.
			if ((Effect == TextEffectEnum.Scroll) || (Effect == TextEffectEnum.Slide))
			{
				switch (EffectDirection)
				{
					case DirectionEnum.Left:
						m_CurrentTextPosition = new Point(base.Size.Width,0);
						break;
					case DirectionEnum.Right:
						m_CurrentTextPosition = new Point(-GetTextWidth(),0);
						break;
					case DirectionEnum.Down:
                        m_CurrentTextPosition = new Point(0, -GetTextHeight());                        
						break;
					case DirectionEnum.Up:
                        m_CurrentTextPosition = new Point(0, base.Size.Height);					
						break;
                    default:
                        break;
				}
			}
			else
				if (Effect == TextEffectEnum.Bounce)
			{
				switch (EffectDirection)
				{
					// Bounce also sets the starting sign so that the first move goes inward.
					// Horizontal bounce is centred vertically: for a height of 100 and text 20
					// high, Y = 50 - 10 = 40.
					case DirectionEnum.Left:
						m_CurrentTextPosition = new Point(m_Size.Width,m_Size.Height / 2 - GetTextHeight() / 2);
						m_BounceSign = -1;
						break;
					case DirectionEnum.Right:
						m_CurrentTextPosition = new Point(-GetTextWidth(),m_Size.Height / 2 - GetTextHeight() / 2);
						m_BounceSign = 1;
						break;
					case DirectionEnum.Down:
						m_CurrentTextPosition = new Point(0, -GetTextHeight());
						m_BounceSign = 1;
						break;
					case DirectionEnum.Up:
						m_CurrentTextPosition = new Point(0,m_Size.Height);
						m_BounceSign =-1;
						break;
				}
			}            
		}

		/// <summary>
		/// Measures the text height in pixel taking into account the element's current font.
		/// </summary>
		/// <returns>the height of the text in pixels</returns>
		private int GetTextHeight()
		{
            // 10 pixels is the fallback when no handle exists yet for CreateGraphics.
            int height = 10;
            try
            {
                // A new Graphics is made per call and disposed after measuring. This happens
                // several times per tick.
                Graphics gr = this.CreateGraphics();			
                height = ((int) gr.MeasureString(ElementText,ElementFont).Height);            
                gr.Dispose();
            }
            catch
            {
                //Fixes a very rare case where CreateGraphics in GetTextHeight is triggered when the control isn't
                //yet visible, hence no handle, resulting in an exception
            }
            return height;
		}

		/// <summary>
		/// Measures the text width in pixel taking into account the element's current font.
		/// </summary>
		/// <returns>the width of the text in pixels</returns>
		private int GetTextWidth()
		{
            int width = 10; 
            try
            {
                Graphics gr = this.CreateGraphics();
                width = (int) gr.MeasureString(ElementText,ElementFont).Width;			
                gr.Dispose();
            }
            catch
            {
                //Fixes a very rare case where CreateGraphics in GetTextWidth is triggered when the control isn't
                //yet visible, hence no handle, resulting in an exception
            }                        
            return width;
		}

		/// <summary>
		/// Uses the element's ScrollSpeed property to obtain a timer interval in milliseconds to
		/// calculate text movement steps.
		/// </summary>
		private int GetTimerInterval()
		{
			// Clamps through the property setter, which re-enters GetTimerInterval once with a
			// value inside range. This keeps the interval between 1 and 100 ms. Example: a speed
			// of 5 gives 95 ms, and 150 gives 1 ms.
			if (ScrollSpeed < 0)
				ScrollSpeed = 1;
			if (ScrollSpeed >= 100)
				ScrollSpeed = 99;
			// A higher speed means a shorter tick.
			return (100 - ScrollSpeed);
		}

		#endregion		
	}
}
