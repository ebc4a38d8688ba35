using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalriVio.ImageEffects
{
    /// <summary>
    /// Picture control of the image elements: draws its BackgroundImage and then its Image, both
    /// stretched over the client area. With RoundedCorners its corners follow the inside of the
    /// owner's rounded border: Curvature less BorderWidth.
    /// </summary>
    public class ucPic : Control
    {
        private Image m_Image;
        private bool m_RoundedCorners;
        private int m_Curvature = 10;
        private int m_BorderWidth;
        private BorderStyle m_BorderStyle = BorderStyle.None;

        public ucPic()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        [DefaultValue(null)]
        public Image Image
        {
            get { return m_Image; }
            set { m_Image = value; Invalidate(); }
        }

        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; Invalidate(); }
        }

        public bool RoundedCorners
        {
            get { return m_RoundedCorners; }
            set { m_RoundedCorners = value; SetRegion(); }
        }

        public int Curvature
        {
            get { return m_Curvature; }
            set { m_Curvature = value; SetRegion(); }
        }

        public int BorderWidth
        {
            get { return m_BorderWidth; }
            set { m_BorderWidth = value; SetRegion(); }
        }

        public BorderStyle BorderStyle
        {
            get { return m_BorderStyle; }
            set { m_BorderStyle = value; Invalidate(); }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRegion();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (BackgroundImage != null)
                e.Graphics.DrawImage(BackgroundImage, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_Image != null)
                e.Graphics.DrawImage(m_Image, ClientRectangle);
            if (m_BorderStyle == BorderStyle.FixedSingle)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
            else if (m_BorderStyle == BorderStyle.Fixed3D)
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle);
            base.OnPaint(e);
        }

        private void SetRegion()
        {
            Rectangle rect = ClientRectangle;
            int curve = System.Math.Min(m_Curvature - m_BorderWidth, System.Math.Min(rect.Width, rect.Height) / 2);
            if (Region != null)
                Region.Dispose();
            if (!m_RoundedCorners || curve <= 0 || rect.Width <= 0 || rect.Height <= 0)
            {
                Region = null;
                Invalidate();
                return;
            }
            using (GraphicsPath path = new GraphicsPath())
            {
                int d = curve * 2;
                path.AddArc(rect.Right - d, rect.Top, d, d, 270f, 90f);
                path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0f, 90f);
                path.AddArc(rect.Left, rect.Bottom - d, d, d, 90f, 90f);
                path.AddArc(rect.Left, rect.Top, d, d, 180f, 90f);
                path.CloseFigure();
                Region = new Region(path);
            }
            Invalidate();
        }
    }
}
