/*
 * Draws a clock for a stored time. OnPaint paints the face image or a drawn dial, then the hour,
 * minute and second hands, using Hand to turn an angle into a point. Setting Time or FaceImage
 * repaints the clock, and while the timer runs each tick sets Time to now. Only the time and the
 * hand colour are serialized or cloned.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CalriVio.AnalogClock
{
    /// <summary>
    /// Analog clock face: draws the hour, minute and second hands for Time over FaceImage (a plain
    /// dial with hour marks when there is none). Start sets Time to now every second, Stop holds it.
    /// The face image is not saved with the clock; its owner sets it again after loading.
    /// </summary>
    [Serializable]
    public class AnalogClock : Control, ISerializable, ICloneable
    {
        private DateTime m_Time = DateTime.Now;
        private Image m_FaceImage;
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so Timer_Tick can repaint directly.
        /// </summary>
        private readonly Timer m_Timer = new Timer();

        public AnalogClock()
        {
            // Double buffering stops flicker on each tick, and ResizeRedraw repaints the whole
            // face after a resize.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
            ForeColor = Color.Black;
            m_Timer.Interval = 1000;
            m_Timer.Tick += new EventHandler(Timer_Tick);
        }

        /// <summary>
        /// Chains to the plain constructor so the styles and the timer are set up before the saved
        /// values are read.
        /// </summary>
        protected AnalogClock(SerializationInfo info, StreamingContext context)
            : this()
        {
            m_Time = info.GetDateTime("Time");
            ForeColor = (Color)info.GetValue("ForeColor", typeof(Color));
        }

        public DateTime Time
        {
            get { return m_Time; }
            set { m_Time = value; Invalidate(); }
        }

        public Image FaceImage
        {
            get { return m_FaceImage; }
            set { m_FaceImage = value; Invalidate(); }
        }

        public void Start()
        {
            // Sets the time at once instead of after the first one-second tick.
            Time = DateTime.Now;
            m_Timer.Start();
        }

        public void Stop()
        {
            m_Timer.Stop();
        }

        public object Clone()
        {
            // The clone gets the time and colour only; it has no face image and its timer is
            // stopped.
            AnalogClock clock = new AnalogClock();
            clock.Time = m_Time;
            clock.ForeColor = ForeColor;
            return clock;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Time", m_Time);
            info.AddValue("ForeColor", ForeColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Timer.Dispose();
            base.Dispose(disposing);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Time = DateTime.Now;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float size = Math.Min(ClientSize.Width, ClientSize.Height);
            // Below 4 px nothing but the background is drawn.
            if (size < 4)
                return;
            float radius = size / 2 - 1;
            PointF centre = new PointF(ClientSize.Width / 2f, ClientSize.Height / 2f);
            if (m_FaceImage != null)
            {
                // The face image is stretched to the whole client area, which may be wider than
                // the round dial.
                g.DrawImage(m_FaceImage, ClientRectangle);
            }
            else
            {
                using (Pen dial = new Pen(ForeColor, Math.Max(1, size / 60)))
                {
                    g.DrawEllipse(dial, centre.X - radius, centre.Y - radius, 2 * radius, 2 * radius);
                    // One tick per hour, every 30°, from 0.85 to 0.95 of the radius.
                    for (int hour = 0; hour < 12; hour++)
                        g.DrawLine(dial, Hand(centre, radius * 0.85f, hour * 30), Hand(centre, radius * 0.95f, hour * 30));
                }
            }
            // At 15:30:00 the hour hand stands at (3 + 30/60) × 30 = 105° and the minute hand at
            // (30 + 0/60) × 6 = 180°. The hour hand moves with the minutes, and the minute hand
            // with the seconds.
            float hours = (m_Time.Hour % 12 + m_Time.Minute / 60f) * 30;
            float minutes = (m_Time.Minute + m_Time.Second / 60f) * 6;
            using (Pen hourPen = new Pen(ForeColor, Math.Max(2, size / 25)))
            using (Pen minutePen = new Pen(ForeColor, Math.Max(1.5f, size / 40)))
            using (Pen secondPen = new Pen(Color.Red, 1))
            {
                hourPen.EndCap = minutePen.EndCap = LineCap.Round;
                g.DrawLine(hourPen, centre, Hand(centre, radius * 0.5f, hours));
                g.DrawLine(minutePen, centre, Hand(centre, radius * 0.75f, minutes));
                g.DrawLine(secondPen, centre, Hand(centre, radius * 0.85f, m_Time.Second * 6));
            }
        }

        /// <summary>The point at length from the centre, at degrees clockwise from twelve.</summary>
        private static PointF Hand(PointF centre, float length, float degrees)
        {
            double angle = degrees * Math.PI / 180;
            // Screen y grows downward, so y subtracts the cosine: 0° gives the point straight
            // above the centre, and 90° the point to its right.
            return new PointF(centre.X + (float)(length * Math.Sin(angle)), centre.Y - (float)(length * Math.Cos(angle)));
        }
    }
}
