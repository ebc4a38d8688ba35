using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

namespace CalriVio.ImageEffects
{
    /// <summary>
    /// Draws Image into a picture control with a transition: frames of _AnchoImagen x _AltoImagen
    /// pixels are set, one every VelocidadEfecto milliseconds, on the picture's property named in
    /// the constructor, over its BackgroundImage (the image shown before). When the image stands
    /// whole the property is set to Image itself and EffectEnded is raised.
    /// EfectoActual takes any enum whose values follow the order of Effect (the elements'
    /// ImageTransitionEnum): effects are matched by value.
    /// </summary>
    public class EfectosTrans : IDisposable
    {
        /// <summary>Frames of one transition.</summary>
        private const int Steps = 50;

        private enum Effect
        {
            None, Fan_Right, Fan_Left, Appear, Bars_Horizontal, Bars_Vertical, Bar_Horizontal, Bar_Vertical,
            Circle_Inside, Circle_Outside, Expand_Center, Expand_RB, Expand_LB, Expand_RT, Expand_LT, Diagonal,
            DivisionH_In, DivisionH_Out, DivisionV_In, DivisionV_Out, Push_DivisionV_Sides, Push_DivisionV_Topes,
            Push_Down, Push_Up, Push_Right, Push_Diagonal_RB, Push_Diagonal_LB, Push_Diagonal_RT, Push_Diagonal_LT,
            Push_Left, Strech_Center, Strech_RB, Strech_LB, Strech_RT, Strech_LT, Rotate_Center, Rotate_Spiral_Down,
            Rotate_Spiral_Up, BlindsH_Down, BlindsH_Up, BlindsV_Right, BlindsV_Left, Clock, Clock_AntiClockwise,
            Rotate_RDown, Rotate_RUp, Rotate_LDown, Rotate_LUp, Wheel_2Axes, Wheel_3Axes, Wheel_4Axes, Wheel_8Axes,
            Symmetrical_Inside, Symmetrical_Outside, Symmetrical_Right, Symmetrical_Left
        }

        public int _AnchoImagen;
        public int _AltoImagen;

        private Image m_Image;
        private readonly ucPic m_Pic;
        private readonly PropertyInfo m_Target;
        private Enum m_Efecto;
        private int m_Velocidad;
        private readonly Timer m_Timer = new Timer();
        private Bitmap m_Frame;
        private int m_Step;

        public event EventHandler EffectEnded;

        public EfectosTrans(Image image, ucPic pic, string property, int speed)
        {
            m_Image = image;
            m_Pic = pic;
            m_Target = typeof(ucPic).GetProperty(property) ?? typeof(ucPic).GetProperty("Image");
            VelocidadEfecto = speed;
            _AnchoImagen = pic.Width > 0 ? pic.Width : image.Width;
            _AltoImagen = pic.Height > 0 ? pic.Height : image.Height;
            m_Timer.Tick += new EventHandler(Timer_Tick);
            // The transition ends with its picture.
            pic.Disposed += delegate { m_Timer.Stop(); };
        }

        public Enum EfectoActual
        {
            get { return m_Efecto; }
            set { m_Efecto = value; }
        }

        /// <summary>Milliseconds between two frames (at least 1).</summary>
        public int VelocidadEfecto
        {
            get { return m_Velocidad; }
            set
            {
                m_Velocidad = Math.Max(1, value);
                m_Timer.Interval = m_Velocidad;
            }
        }

        public Image Image
        {
            get { return m_Image; }
            set { m_Image = value; }
        }

        /// <summary>Starts the transition from its first frame.</summary>
        public void Start()
        {
            m_Timer.Stop();
            m_Step = 0;
            if (m_Frame == null || m_Frame.Width != _AnchoImagen || m_Frame.Height != _AltoImagen)
            {
                SetTarget(null);
                if (m_Frame != null)
                    m_Frame.Dispose();
                m_Frame = new Bitmap(Math.Max(1, _AnchoImagen), Math.Max(1, _AltoImagen), PixelFormat.Format32bppArgb);
            }
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Timer.Stop();
            m_Timer.Dispose();
            if (m_Frame != null)
            {
                if (m_Target.GetValue(m_Pic, null) == m_Frame)
                    SetTarget(null);
                m_Frame.Dispose();
                m_Frame = null;
            }
        }

        private void SetTarget(Image image)
        {
            m_Target.SetValue(m_Pic, image, null);
            m_Pic.Invalidate();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Effect effect = m_Efecto == null ? Effect.None : (Effect)Convert.ToInt32(m_Efecto);
            m_Step++;
            if (effect == Effect.None || m_Step >= Steps || m_Image == null)
            {
                m_Timer.Stop();
                SetTarget(m_Image);
                if (EffectEnded != null)
                    EffectEnded(this, EventArgs.Empty);
                return;
            }
            using (Graphics g = Graphics.FromImage(m_Frame))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                DrawFrame(g, effect, (float)m_Step / Steps, m_Frame.Width, m_Frame.Height);
            }
            SetTarget(m_Frame);
        }

        /// <summary>Draws the frame at progress p (0 to 1) of the effect into a w x h frame.</summary>
        private void DrawFrame(Graphics g, Effect effect, float p, int w, int h)
        {
            float q = 1 - p, cx = w / 2f, cy = h / 2f;
            float radius = (float)Math.Sqrt(cx * cx + cy * cy);
            Image old = m_Pic.BackgroundImage;
            using (GraphicsPath path = new GraphicsPath())
            {
                switch (effect)
                {
                    case Effect.Fan_Right:
                    case Effect.Fan_Left:
                        float fan = (float)Math.Sqrt(cx * cx + h * h);
                        path.AddPie(cx - fan, h - fan, 2 * fan, 2 * fan, effect == Effect.Fan_Right ? 180 : 360, (effect == Effect.Fan_Right ? 180 : -180) * p);
                        break;
                    case Effect.Appear:
                        ColorMatrix matrix = new ColorMatrix();
                        matrix.Matrix33 = p;
                        using (ImageAttributes attributes = new ImageAttributes())
                        {
                            attributes.SetColorMatrix(matrix);
                            g.DrawImage(m_Image, new Rectangle(0, 0, w, h), 0, 0, m_Image.Width, m_Image.Height, GraphicsUnit.Pixel, attributes);
                        }
                        return;
                    case Effect.Bars_Horizontal:
                        for (int i = 0; i < 10; i++)
                            path.AddRectangle(new RectangleF(i % 2 == 0 ? 0 : w * q, h * i / 10f, w * p, h / 10f));
                        break;
                    case Effect.Bars_Vertical:
                        for (int i = 0; i < 10; i++)
                            path.AddRectangle(new RectangleF(w * i / 10f, i % 2 == 0 ? 0 : h * q, w / 10f, h * p));
                        break;
                    case Effect.Bar_Horizontal:
                        path.AddRectangle(new RectangleF(0, 0, w * p, h));
                        break;
                    case Effect.Bar_Vertical:
                        path.AddRectangle(new RectangleF(0, 0, w, h * p));
                        break;
                    case Effect.Circle_Inside:
                        path.AddRectangle(new RectangleF(0, 0, w, h));
                        path.AddEllipse(cx - radius * q, cy - radius * q, 2 * radius * q, 2 * radius * q);
                        break;
                    case Effect.Circle_Outside:
                        path.AddEllipse(cx - radius * p, cy - radius * p, 2 * radius * p, 2 * radius * p);
                        break;
                    case Effect.Expand_Center:
                    case Effect.Expand_RB:
                    case Effect.Expand_LB:
                    case Effect.Expand_RT:
                    case Effect.Expand_LT:
                        path.AddRectangle(Growing(effect - Effect.Expand_Center, p, w, h));
                        break;
                    case Effect.Diagonal:
                        float d = (w + h) * p;
                        path.AddPolygon(new PointF[] { new PointF(0, 0), new PointF(d, 0), new PointF(0, d) });
                        break;
                    case Effect.DivisionH_In:
                        path.AddRectangle(new RectangleF(0, 0, w, cy * p));
                        path.AddRectangle(new RectangleF(0, h - cy * p, w, cy * p));
                        break;
                    case Effect.DivisionH_Out:
                        path.AddRectangle(new RectangleF(0, cy * q, w, h * p));
                        break;
                    case Effect.DivisionV_In:
                        path.AddRectangle(new RectangleF(0, 0, cx * p, h));
                        path.AddRectangle(new RectangleF(w - cx * p, 0, cx * p, h));
                        break;
                    case Effect.DivisionV_Out:
                        path.AddRectangle(new RectangleF(cx * q, 0, w * p, h));
                        break;
                    case Effect.Push_DivisionV_Sides:
                        DrawPart(g, new RectangleF(-cx * q, 0, cx, h), new RectangleF(0, 0, 0.5f, 1));
                        DrawPart(g, new RectangleF(cx + cx * q, 0, w - cx, h), new RectangleF(0.5f, 0, 0.5f, 1));
                        return;
                    case Effect.Push_DivisionV_Topes:
                        DrawPart(g, new RectangleF(0, -cy * q, w, cy), new RectangleF(0, 0, 1, 0.5f));
                        DrawPart(g, new RectangleF(0, cy + cy * q, w, h - cy), new RectangleF(0, 0.5f, 1, 0.5f));
                        return;
                    case Effect.Push_Down: Push(g, old, 0, -1, q, w, h); return;
                    case Effect.Push_Up: Push(g, old, 0, 1, q, w, h); return;
                    case Effect.Push_Right: Push(g, old, -1, 0, q, w, h); return;
                    case Effect.Push_Left: Push(g, old, 1, 0, q, w, h); return;
                    case Effect.Push_Diagonal_RB: Push(g, old, -1, -1, q, w, h); return;
                    case Effect.Push_Diagonal_LB: Push(g, old, 1, -1, q, w, h); return;
                    case Effect.Push_Diagonal_RT: Push(g, old, -1, 1, q, w, h); return;
                    case Effect.Push_Diagonal_LT: Push(g, old, 1, 1, q, w, h); return;
                    case Effect.Strech_Center:
                    case Effect.Strech_RB:
                    case Effect.Strech_LB:
                    case Effect.Strech_RT:
                    case Effect.Strech_LT:
                        g.DrawImage(m_Image, Growing(effect - Effect.Strech_Center, p, w, h));
                        return;
                    case Effect.Rotate_Center:
                        DrawTurned(g, cx, cy, 360 * q, p, -cx, -cy);
                        return;
                    case Effect.Rotate_Spiral_Down:
                    case Effect.Rotate_Spiral_Up:
                        float turn = (effect == Effect.Rotate_Spiral_Down ? 1 : -1) * 720 * q;
                        double angle = turn * Math.PI / 180;
                        DrawTurned(g, cx + (float)(cx * q * Math.Cos(angle)), cy + (float)(cy * q * Math.Sin(angle)), turn, p, -cx, -cy);
                        return;
                    case Effect.BlindsH_Down:
                    case Effect.BlindsH_Up:
                        for (int i = 0; i < 8; i++)
                            path.AddRectangle(new RectangleF(0, h * i / 8f + (effect == Effect.BlindsH_Up ? h / 8f * q : 0), w, h / 8f * p));
                        break;
                    case Effect.BlindsV_Right:
                    case Effect.BlindsV_Left:
                        for (int i = 0; i < 8; i++)
                            path.AddRectangle(new RectangleF(w * i / 8f + (effect == Effect.BlindsV_Left ? w / 8f * q : 0), 0, w / 8f * p, h));
                        break;
                    case Effect.Clock:
                    case Effect.Clock_AntiClockwise:
                        path.AddPie(cx - radius, cy - radius, 2 * radius, 2 * radius, -90, (effect == Effect.Clock ? 360 : -360) * p);
                        break;
                    case Effect.Rotate_RDown: DrawTurned(g, w, 0, 90 * q, 1, -w, 0); return;
                    case Effect.Rotate_RUp: DrawTurned(g, w, h, -90 * q, 1, -w, -h); return;
                    case Effect.Rotate_LDown: DrawTurned(g, 0, 0, -90 * q, 1, 0, 0); return;
                    case Effect.Rotate_LUp: DrawTurned(g, 0, h, 90 * q, 1, 0, -h); return;
                    case Effect.Wheel_2Axes:
                    case Effect.Wheel_3Axes:
                    case Effect.Wheel_4Axes:
                    case Effect.Wheel_8Axes:
                        int axes = new int[] { 2, 3, 4, 8 }[effect - Effect.Wheel_2Axes];
                        for (int i = 0; i < axes; i++)
                            path.AddPie(cx - radius, cy - radius, 2 * radius, 2 * radius, -90 + 360f * i / axes, 360f / axes * p);
                        break;
                    case Effect.Symmetrical_Inside:
                        path.AddRectangle(new RectangleF(0, 0, w, h));
                        path.AddRectangle(new RectangleF(cx * p, cy * p, w * q, h * q));
                        break;
                    case Effect.Symmetrical_Outside:
                        float r = (cx + cy) * p;
                        path.AddPolygon(new PointF[] { new PointF(cx, cy - r), new PointF(cx + r, cy), new PointF(cx, cy + r), new PointF(cx - r, cy) });
                        break;
                    case Effect.Symmetrical_Right:
                    case Effect.Symmetrical_Left:
                        float x = (w + cy) * p - cy;
                        PointF[] arrow = { new PointF(-1, 0), new PointF(x, 0), new PointF(x + cy, cy), new PointF(x, h), new PointF(-1, h) };
                        if (effect == Effect.Symmetrical_Left)
                            for (int i = 0; i < arrow.Length; i++)
                                arrow[i].X = w - arrow[i].X;
                        path.AddPolygon(arrow);
                        break;
                }
                g.SetClip(path);
                g.DrawImage(m_Image, new Rectangle(0, 0, w, h));
            }
        }

        /// <summary>
        /// A rectangle p of the frame's size, at the centre (corner 0) or grown from the corner
        /// opposite the named one: 1 towards right-bottom, 2 left-bottom, 3 right-top, 4 left-top.
        /// </summary>
        private static RectangleF Growing(int corner, float p, int w, int h)
        {
            float q = 1 - p;
            switch (corner)
            {
                case 0: return new RectangleF(w / 2f * q, h / 2f * q, w * p, h * p);
                case 1: return new RectangleF(0, 0, w * p, h * p);
                case 2: return new RectangleF(w * q, 0, w * p, h * p);
                case 3: return new RectangleF(0, h * q, w * p, h * p);
                default: return new RectangleF(w * q, h * q, w * p, h * p);
            }
        }

        /// <summary>Draws the part of the image given in fractions of its size into dest.</summary>
        private void DrawPart(Graphics g, RectangleF dest, RectangleF part)
        {
            g.DrawImage(m_Image, dest, new RectangleF(part.X * m_Image.Width, part.Y * m_Image.Height,
                part.Width * m_Image.Width, part.Height * m_Image.Height), GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The new image comes in from the side (dx, dy) and pushes the old one out the other way.
        /// </summary>
        private void Push(Graphics g, Image old, int dx, int dy, float q, int w, int h)
        {
            float x = dx * w * q, y = dy * h * q;
            if (old != null)
                g.DrawImage(old, new RectangleF(x - dx * w, y - dy * h, w, h));
            g.DrawImage(m_Image, new RectangleF(x, y, w, h));
        }

        /// <summary>
        /// Draws the image scaled by scale and turned by angle degrees about (px, py), with its
        /// top-left corner at (left, top) from that point.
        /// </summary>
        private void DrawTurned(Graphics g, float px, float py, float angle, float scale, float left, float top)
        {
            int w = m_Frame.Width, h = m_Frame.Height;
            g.TranslateTransform(px, py);
            g.RotateTransform(angle);
            g.ScaleTransform(Math.Max(scale, 0.01f), Math.Max(scale, 0.01f));
            g.DrawImage(m_Image, new RectangleF(left, top, w, h));
            g.ResetTransform();
        }
    }
}
