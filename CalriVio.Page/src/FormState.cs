using System.Drawing;
using System.Windows.Forms;

namespace CalriVio.Page
{
    /// <summary>
    /// Turns a form into a full-screen window and back: Maximize keeps the form's bounds, border,
    /// window state and TopMost and covers the whole screen with it; Restore puts them back.
    /// </summary>
    public class FormState
    {
        private bool m_IsMaximized;
        private Rectangle m_Bounds;
        private FormBorderStyle m_BorderStyle;
        private FormWindowState m_WindowState;
        private bool m_TopMost;

        public void Maximize(Form form)
        {
            if (m_IsMaximized)
                return;
            m_IsMaximized = true;
            m_Bounds = form.Bounds;
            m_BorderStyle = form.FormBorderStyle;
            m_WindowState = form.WindowState;
            m_TopMost = form.TopMost;

            form.WindowState = FormWindowState.Normal;
            form.FormBorderStyle = FormBorderStyle.None;
            form.TopMost = true;
            // A form not shown yet would otherwise be placed by the window manager's default.
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = Screen.FromControl(form).Bounds;
        }

        public void Restore(Form form)
        {
            if (!m_IsMaximized)
                return;
            m_IsMaximized = false;
            form.TopMost = m_TopMost;
            form.FormBorderStyle = m_BorderStyle;
            form.WindowState = m_WindowState;
            form.Bounds = m_Bounds;
        }
    }
}
