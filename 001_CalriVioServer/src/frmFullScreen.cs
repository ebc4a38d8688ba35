using System;
using System.Windows.Forms;
using System.Drawing;
using CalriVio.Model;
using CalriVio.Default;
using CalriVio.Page;

namespace CalriVio.Server
{
    #region frmFullScreen
	/// <summary>
	/// Main GUI form. Containts just whitedrop.
	/// </summary>
	public partial class frmFullScreen : System.Windows.Forms.Form
	{
        #region Private Fields
        private IInfoPage m_CurrentPage;
        #endregion
        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public frmFullScreen()
		{
			InitializeComponent();
            this.BackColor = Color.White;
		}
        #endregion
        #region  Public methods
        /// <summary>
        /// The form is sized to the page's face area, scaled from the page's DPI to the screen DPI.
        /// Example: X 100 at 96 DPI on a 120 DPI screen gives 1 + 125 = 126.
        /// </summary>
        public void SetPage(ucPage UC)
        {
            Graphics DC = this.CreateGraphics(); // Background bitmap graphics
            // Absolute coodinates on bitmap
            float X = 1 + UC.FacePosition.X * DC.DpiX / UC.GraphicsDPIx;
            float Y = 1 + UC.FacePosition.Y * DC.DpiY / UC.GraphicsDPIy;
            // Size of picture relative to DPI values
            float width = UC.FaceSize.Width * DC.DpiX / UC.GraphicsDPIx;
            float height = UC.FaceSize.Height * DC.DpiY / UC.GraphicsDPIy;
            DC.Dispose();
            this.SuspendLayout();
            this.SetBounds((int)X, (int)Y, (int)width, (int)height);
            this.Controls.Add(UC);
            this.ResumeLayout();
        }
        public void AddPage(IInfoPage IIP, String FileName)
        {
            try
            {
                this.SuspendLayout();
                if (m_CurrentPage != null)
                {
                    m_CurrentPage.Stop();
                    this.Controls.Remove(m_CurrentPage as Control);
                    Control C = m_CurrentPage as Control;
                    C.Dispose();
                    // Forces a collection so the old page's resources are released before the new
                    // page loads.
                    GC.Collect();
                }
                m_CurrentPage = IIP;

                Control Page = m_CurrentPage as Control;
                Page.Text = FileName;
                // Add player to whitedrop
                this.Controls.Add(Page);
                Page.Dock = DockStyle.Fill;
                Page.Visible = true;
                this.ResumeLayout();
                // The page is added and laid out before it starts playing.
                m_CurrentPage.Play = true;
            }
            catch (Exception E)
            {
                ucErrorPage ErrorPage = new ucErrorPage(string.Format("Loading File : {0} Reported error is: {1}", FileName, E.ToString()));
                ErrorPage.Dock = DockStyle.Fill;
                this.Controls.Add(ErrorPage);
                ErrorPage.Visible = true;
            }
        }
        #endregion
        #region Preventing of making another instances if this already exist
        /// <summary>
        /// Left empty, so the base class never raises the Load event.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
        }

        #endregion
    #region CLR

    /// <summary>
    /// The base layout is not called. Only the current page, when it is the first control, is
    /// refilled and shown.
    /// </summary>
    protected override void OnLayout(LayoutEventArgs e)
    {
        if (this.Controls.Count > 0 && this.Controls[0] == m_CurrentPage as Control)
        {
            this.Controls[0].Dock = DockStyle.Fill;
            this.Controls[0].Visible = true;
        }
    }
	
    #endregion

    }
    #endregion
}
